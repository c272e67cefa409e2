using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace SelvaRaSetupUI.View.ViewModels
{
	/// <summary>
	/// Command that runs a delegate with its parameter cast to T; without a predicate it can always
	/// run. Its enabled state is requeried with WPF's CommandManager.
	/// </summary>
	public class RelayCommand<T> : ICommand
	{
		/// <summary>
		/// The dispatcher of the thread the commands are made on, the UI thread.
		/// </summary>
		private static Dispatcher _dispatcher;

		private readonly Action<T> _execute;
		private readonly Predicate<T> _canExecute;

		public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
			_dispatcher = _dispatcher ?? Dispatcher.CurrentDispatcher;
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute(Cast(parameter));
		}

		public void Execute(object parameter)
		{
			_execute(Cast(parameter));
		}

		/// <summary>
		/// WPF asks CanExecute with a null parameter before the binding is set; that reads as default(T).
		/// </summary>
		private static T Cast(object parameter)
		{
			return parameter is T value ? value : default(T);
		}

		/// <summary>
		/// State changes arrive on worker threads, and CommandManager requeries on the dispatcher it
		/// is called from, so the request goes to the UI thread's dispatcher.
		/// </summary>
		public static void RequestRequeryAllCommands()
		{
			(_dispatcher ?? Dispatcher.CurrentDispatcher).BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
		}
	}
}
