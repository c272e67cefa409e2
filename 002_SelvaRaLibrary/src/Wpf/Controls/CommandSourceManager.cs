/*
 * Tracks whether a command source's command can run, and runs it. A RoutedCommand is checked and
 * executed against the source's CommandTarget; any other command gets only the parameter. The
 * constructor computes CanExecute once but subscribes to nothing. UpdateCommand moves the
 * CanExecuteChanged subscription to the source's current command, so CanExecute follows that
 * command from then on.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Controls
{
	public class CommandSourceManager
	{
		private ICommandSource _commandSource;

		public CommandSourceManager(ICommandSource commandSource)
		{
			_commandSource = commandSource as ICommandSource;
			UpdateCanExecute();
		}

		public bool CanExecute { get; private set; }

		/// <summary>
		/// Execute checks CanExecute again on the command itself rather than using the cached
		/// property, so a stale value never lets a command run.
		/// </summary>
		public void Execute()
		{
			// 'inspired' by http://msdn.microsoft.com/en-us/library/system.windows.input.icommandsource.commandtarget.aspx
			ICommand command = _commandSource.Command;
			object commandParameter = _commandSource.CommandParameter;
			if (command != null)
			{
				if (command is RoutedCommand routedCommand)
				{
					IInputElement commandTarget = _commandSource.CommandTarget;
					if (routedCommand.CanExecute(commandParameter, commandTarget))
					{
						routedCommand.Execute(commandParameter, commandTarget);
					}
				}
				else if (command.CanExecute(commandParameter))
				{
					command.Execute(commandParameter);
				}
			}
		}

		public void UpdateCanExecute()
		{
			// 'inspired' by http://msdn.microsoft.com/en-us/library/system.windows.input.icommandsource.commandtarget.aspx
			ICommand command = _commandSource.Command;
			object commandParameter = _commandSource.CommandParameter;
			if (command != null)
			{
				if (command is RoutedCommand routedCommand)
				{
					IInputElement commandTarget = _commandSource.CommandTarget;
					CanExecute = routedCommand.CanExecute(commandParameter, commandTarget);
				}
				else
				{
					CanExecute = command.CanExecute(commandParameter);
				}
			}
			else
			{
				// With no command the source counts as executable, so its owner is not disabled
				// just because Command is null.
				CanExecute = true;
			}
		}

		public void UpdateCommand()
		{
			// The old command is unsubscribed first, so its CanExecuteChanged no longer updates
			// CanExecute after the source switches commands.
			if (_command != null)
			{
				_command.CanExecuteChanged -= HandleCanExecuteChanged;
			}
			_command = _commandSource.Command;
			if (_command != null)
			{
				_command.CanExecuteChanged += HandleCanExecuteChanged;
			}
			UpdateCanExecute();
		}

		private void HandleCanExecuteChanged(object sender, EventArgs e)
		{
			UpdateCanExecute();
		}

		/// <summary>
		/// Holds the command that was last subscribed, kept apart from _commandSource.Command so it
		/// can still be unsubscribed after the source's Command has changed.
		/// </summary>
		private ICommand _command;
	}
}
