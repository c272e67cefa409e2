/*
 * A toggle button that opens the popup template part while it is checked and closes it when
 * unchecked. CommandList, CommandButtonStyle and ListPlacement are exposed for the template to
 * use. Checking the button captures the mouse over its subtree and listens for presses outside it,
 * and any such press unchecks the button. A mouse-up inside the popup also unchecks it, except
 * when the source is a ScrollViewer; then capture is taken again so the list stays open.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Controls
{
	[TemplatePart(Name = PART_Popup, Type = typeof(Popup))]
	public class CommandListButton : ToggleButton
	{
		public const string PART_Popup = "PART_Popup";

		public static readonly DependencyProperty CommandButtonStyleProperty = DependencyProperty.Register("CommandButtonStyle", typeof(Style), typeof(CommandListButton), new PropertyMetadata(null));
		public static readonly DependencyProperty CommandListProperty = DependencyProperty.Register("CommandList", typeof(IEnumerable<object>), typeof(CommandListButton), new PropertyMetadata(null));
		public static readonly DependencyProperty ListPlacementProperty = DependencyProperty.Register("ListPlacement", typeof(PlacementMode), typeof(CommandListButton), new PropertyMetadata(PlacementMode.Bottom));

		private Popup _popup;

		public Style CommandButtonStyle
		{
			get => (Style) GetValue(CommandButtonStyleProperty);
			set => SetValue(CommandButtonStyleProperty, value);
		}

		public IEnumerable<object> CommandList
		{
			get => (IEnumerable<object>) GetValue(CommandListProperty);
			set => SetValue(CommandListProperty, value);
		}

		public PlacementMode ListPlacement
		{
			get => (PlacementMode) GetValue(ListPlacementProperty);
			set => SetValue(ListPlacementProperty, value);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template can be applied more than once, so the handler on the previous popup is
			// removed before a new popup is looked up. Otherwise the old popup would still uncheck
			// this button.
			if (_popup is not null)
			{
				_popup.RemoveHandler(PreviewMouseUpEvent, new MouseButtonEventHandler(HandlePopUpMouseUp));
			}

			_popup = Template.FindName(PART_Popup, this) as Popup;

			if (_popup is not null)
			{
				// Passing true for handledEventsToo lets mouse-ups that controls inside the popup
				// have already handled still close the list.
				_popup.AddHandler(PreviewMouseUpEvent, new MouseButtonEventHandler(HandlePopUpMouseUp), true);
				// Placement is copied only when the template is applied. The property has no
				// change callback, so a later change to ListPlacement does not reach an existing
				// popup.
				_popup.Placement = ListPlacement;
			}
		}

		protected override void OnChecked(RoutedEventArgs e)
		{
			base.OnChecked(e);

			// SubTree capture keeps input inside this element's subtree working, while a press
			// anywhere else raises PreviewMouseDownOutsideCapturedElement.
			Mouse.Capture(this, CaptureMode.SubTree);
			AddHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(HandleClickOutsideOfControl), true);

			if (_popup is not null)
			{
				_popup.IsOpen = true;
			}
		}

		protected override void OnUnchecked(RoutedEventArgs e)
		{
			base.OnUnchecked(e);

			ReleaseMouseCapture();
			RemoveHandler(Mouse.PreviewMouseDownOutsideCapturedElementEvent, new MouseButtonEventHandler(HandleClickOutsideOfControl));

			if (_popup is not null)
			{
				_popup.IsOpen = false;
			}
		}

		private void HandleClickOutsideOfControl(object sender, MouseButtonEventArgs e)
		{
			IsChecked = false;
		}

		private void HandlePopUpMouseUp(object sender, MouseButtonEventArgs e)
		{
			// This compares the exact type, so a class derived from ScrollViewer does not match
			// and its mouse-up unchecks the button.
			if (e.Source.GetType() != typeof(ScrollViewer))
			{
				IsChecked = false;
			}
			else
			{
				Mouse.Capture(this, CaptureMode.SubTree);
			}
		}
	}
}
