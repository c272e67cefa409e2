using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace SelvaRa.Library
{
	/// <summary>
	/// A command that runs a delegate. CanExecuteChanged follows the WPF requery, and
	/// SignalCanExecuteChanged raises it for this command, on the dispatcher of the thread that made it.
	/// </summary>
	public class RelayCommand<T> : ICommand, IRequeryableCommand
	{
		private readonly Action<T> _execute;
		private readonly Predicate<T> _canExecute;
		private EventHandler _canExecuteChanged;
		private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

		public RelayCommand(Action<T> execute) : this(execute, null) { }

		public RelayCommand(Action<T> execute, Predicate<T> canExecute)
		{
			_execute = execute ?? throw new ArgumentNullException(nameof(execute));
			_canExecute = canExecute;
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; _canExecuteChanged += value; }
			remove { CommandManager.RequerySuggested -= value; _canExecuteChanged -= value; }
		}

		public bool CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute(parameter is T value ? value : default(T));
		}

		public void Execute(object parameter)
		{
			_execute(parameter is T value ? value : default(T));
		}

		public void SignalCanExecuteChanged()
		{
			if (_dispatcher.CheckAccess())
				_canExecuteChanged?.Invoke(this, EventArgs.Empty);
			else
				_dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(SignalCanExecuteChanged));
		}

		/// <summary>
		/// Raises CanExecuteChanged of the given command, where it can be asked to.
		/// </summary>
		public static void RequeryCanExecute(ICommand command)
		{
			(command as IRequeryableCommand)?.SignalCanExecuteChanged();
		}

		/// <summary>
		/// Asks WPF to query CanExecute of every command again.
		/// </summary>
		public static void RequestRequeryAllCommands()
		{
			CommandManager.InvalidateRequerySuggested();
		}
	}
}
