/*
 * A TabItem that acts as a command source. A mouse press runs Command through a
 * CommandSourceManager, and the tab is disabled while the command cannot execute. IsEnabledCore
 * combines the base value with the manager's CanExecute. A change to Command, CommandParameter,
 * CommandTarget or the command's CanExecuteChanged re-coerces IsEnabled, and the enabled state is
 * copied to the tab's content when that content is a UIElement. LoadedCommand and UnloadedCommand
 * run with a null parameter on Loaded and Unloaded. UnloadedCommand also runs when a non-null
 * DataContext is replaced.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Controls
{
	public class CommandableTabItem : TabItem, ICommandSource
	{
		public static readonly DependencyProperty CommandProperty;
		public static readonly DependencyProperty CommandParameterProperty;
		public static readonly DependencyProperty CommandTargetProperty;
		public static readonly DependencyProperty LoadedCommandProperty;
		public static readonly DependencyProperty UnloadedCommandProperty;

		static CommandableTabItem()
		{
			CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandableTabItem), new PropertyMetadata(null, CommandChanged));
			CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandableTabItem), new PropertyMetadata(null, CommandArgumentsChanged));
			CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CommandableTabItem), new PropertyMetadata(null, CommandArgumentsChanged));
			LoadedCommandProperty = DependencyProperty.Register("LoadedCommand", typeof(ICommand), typeof(CommandableTabItem), new PropertyMetadata(null));
			UnloadedCommandProperty = DependencyProperty.Register("UnloadedCommand", typeof(ICommand), typeof(CommandableTabItem), new PropertyMetadata(null));
			// This adds a change callback to IsEnabled so that the tab's enabled state can be
			// pushed to its content.
			IsEnabledProperty.OverrideMetadata(typeof(CommandableTabItem), new FrameworkPropertyMetadata(OnIsEnabledChanged));
		}

		private static void CommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs  e)
		{
			var tabItem = d as CommandableTabItem;
			if (e.OldValue is ICommand oldCommand)
			{
				oldCommand.CanExecuteChanged -= tabItem._canExecuteChangedHandler;
			}
			// UpdateCommand reads the new Command, which is already set, and refreshes CanExecute
			// before the coercion at the end of this method reads it.
			tabItem.CommandManager.UpdateCommand();
			if (e.NewValue is ICommand newCommand)
			{
				newCommand.CanExecuteChanged += tabItem._canExecuteChangedHandler;
			}
			tabItem.CoerceValue(IsEnabledProperty);
		}

		private static void CommandArgumentsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as CommandableTabItem).CommandManager.UpdateCanExecute();
			// CanExecute depends on the parameter and the target, so a change to either must
			// refresh it and re-coerce IsEnabled.
			d.CoerceValue(IsEnabledProperty);
		}

		private void OnCommandCanExecuteChanged(object sender, EventArgs e)
		{
			CoerceValue(IsEnabledProperty);
		}

		private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tabItem = d as TabItem;
			// Only content that is a UIElement follows the tab; any other content, such as a plain
			// data object, is not affected.
			if (tabItem.Content is UIElement uiElement)
			{
				uiElement.IsEnabled = tabItem.IsEnabled;
			}
		}

		public CommandableTabItem()
		{
			// At construction Command is still null, so the manager starts with CanExecute true
			// and the tab is enabled by default.
			CommandManager = new CommandSourceManager(this);
			// The handler is kept in a field so the same delegate is added to and removed from
			// each command.
			_canExecuteChangedHandler = OnCommandCanExecuteChanged;
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
			DataContextChanged += HandleDataContextChanged;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			LoadedCommand?.Execute(null);
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			UnloadedCommand?.Execute(null);
		}

		private void HandleDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Setting the first DataContext from null does not run UnloadedCommand. Only replacing
			// or clearing an existing context does.
			if (e.OldValue != null)
			{
				UnloadedCommand?.Execute(null);
			}
		}

		public ICommand Command
		{
			get => (ICommand) GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set => SetValue(CommandParameterProperty, value);
		}

		public IInputElement CommandTarget
		{
			get => (IInputElement) GetValue(CommandTargetProperty);
			set => SetValue(CommandTargetProperty, value);
		}

		public ICommand LoadedCommand
		{
			get => (ICommand) GetValue(LoadedCommandProperty);
			set => SetValue(LoadedCommandProperty, value);
		}

		public ICommand UnloadedCommand
		{
			get => (ICommand) GetValue(UnloadedCommandProperty);
			set => SetValue(UnloadedCommandProperty, value);
		}

		/// <summary>
		/// For example, when the base value is true and CanExecute is false, the result is false
		/// and the tab shows as disabled.
		/// </summary>
		protected override bool IsEnabledCore => base.IsEnabledCore && CommandManager.CanExecute;
		private CommandSourceManager CommandManager { get; }
		private readonly EventHandler _canExecuteChangedHandler;

		/// <summary>
		/// The command runs on a press of any mouse button, and the base handler is not called.
		/// Execute checks CanExecute itself before invoking the command.
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			CommandManager.Execute();
		}
	}
}
