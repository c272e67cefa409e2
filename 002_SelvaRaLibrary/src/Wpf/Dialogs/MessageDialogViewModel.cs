using System.Threading;
using SelvaRa.Library.Wpf.Controls;

namespace SelvaRa.Library.Wpf.Dialogs
{
	/// <summary>
	/// A message with its buttons: accept closes with true, decline with false and cancel with
	/// null. A cancelled token closes the message as cancel does.
	/// </summary>
	public class MessageDialogViewModel : DialogViewModel
	{
		private CancellationTokenRegistration _registration;

		public MessageDialogViewModel(MessageDialogEventArgs args) : base(args.Caption)
		{
			Message = args.Message;
			MessageType = args.MessageType;
			if (args.Buttons.HasFlag(DialogButtons.Accept))
				Buttons.Add(new ButtonContext(args.AcceptText ?? "OK", AcceptCommand) { IsDefault = true });
			if (args.Buttons.HasFlag(DialogButtons.Decline))
				Buttons.Add(new ButtonContext(args.DeclineText ?? "No", new RelayCommand(p => Close(false))));
			if (args.Buttons.HasFlag(DialogButtons.Cancel))
				Buttons.Add(new ButtonContext(args.CancelText ?? "Cancel", new RelayCommand(p => Close(null))) { IsCancel = true });
			if (args.Token.HasValue)
				_registration = args.Token.Value.Register(() => Close(null));
		}

		public string Message { get; }

		public DialogMessageType MessageType { get; }

		public override void OnClosed(bool? result)
		{
			_registration.Dispose();
			base.OnClosed(result);
		}
	}
}
