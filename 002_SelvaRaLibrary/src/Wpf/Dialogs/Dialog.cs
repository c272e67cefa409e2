using System;
using System.Windows;

namespace SelvaRa.Library.Wpf.Dialogs
{
	/// <summary>
	/// Base window of every dialog. Its data context is the view model, and it closes when the
	/// view model asks, with the view model's result.
	/// </summary>
	public class Dialog : Window
	{
		private bool _closedByContext;

		public Dialog() { }

		public Dialog(DialogViewModel context)
		{
			Context = context;
			DataContext = context;
			SetBinding(TitleProperty, nameof(DialogViewModel.Title));
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			SizeToContent = SizeToContent.WidthAndHeight;
			ResizeMode = context?.CanMinimize == true ? ResizeMode.CanMinimize : ResizeMode.NoResize;
			ShowInTaskbar = false;
			if (context != null)
				context.CloseRequested += HandleCloseRequested;
		}

		public DialogViewModel Context { get; }

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (Context != null)
			{
				Context.CloseRequested -= HandleCloseRequested;
				Context.OnClosed(_closedByContext ? Context.DialogResult : null);
			}
		}

		private void HandleCloseRequested(object sender, EventArgs<bool?> e)
		{
			Dispatcher.Invoke(() =>
			{
				_closedByContext = true;
				// DialogResult can be set only on a window shown modally, and a null result would not close it.
				if (e.Value.HasValue && IsVisible && System.Windows.Interop.ComponentDispatcher.IsThreadModal)
				{
					try { DialogResult = e.Value; return; }
					catch (InvalidOperationException) { }
				}
				Close();
			});
		}
	}
}
