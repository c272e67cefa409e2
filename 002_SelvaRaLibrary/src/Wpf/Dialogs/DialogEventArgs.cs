using System;
using System.Threading;
using SelvaRa.Library.Progress;

namespace SelvaRa.Library.Wpf.Dialogs
{
	/// <summary>
	/// Base of every dialog request. The handler that shows the dialog writes the result back.
	/// </summary>
	public class DialogEventArgs : EventArgs
	{
		public DialogEventArgs() : this(true) { }

		public DialogEventArgs(bool isModal, CancellationToken? token = null)
		{
			IsModal = isModal;
			Token = token;
		}

		public bool IsModal { get; }

		/// <summary>
		/// Closes the dialog when cancelled; null for a dialog that only the user closes.
		/// </summary>
		public CancellationToken? Token { get; }

		public bool? DialogResult { get; set; }
	}

	public class MessageDialogEventArgs : DialogEventArgs
	{
		public MessageDialogEventArgs(string message, string caption, DialogMessageType messageType = DialogMessageType.Error,
			DialogButtons buttons = DialogButtons.Accept, bool isModal = true, CancellationToken? token = null) : base(isModal, token)
		{
			Message = message;
			Caption = caption;
			MessageType = messageType;
			Buttons = buttons;
		}

		public string Message { get; }
		public string Caption { get; }
		public DialogMessageType MessageType { get; }
		public DialogButtons Buttons { get; }

		public string AcceptText { get; set; }
		public string DeclineText { get; set; }
		public string CancelText { get; set; }
	}

	public class ProgressDialogEventArgs : DialogEventArgs
	{
		public ProgressDialogEventArgs(string progressTitle, ProgressTracker progressTracker, bool isModal = true) : base(isModal)
		{
			ProgressTitle = progressTitle;
			ProgressTracker = progressTracker;
		}

		public string ProgressTitle { get; }
		public ProgressTracker ProgressTracker { get; }
	}

	/// <summary>
	/// Options shared by the open and save file dialogs. A null option keeps the dialog's default.
	/// </summary>
	public abstract class FileDialogEventArgs : DialogEventArgs
	{
		public bool? AddExtension { get; set; }
		public bool? CheckFileExists { get; set; }
		public bool? CheckPathExists { get; set; }
		public string DefaultExt { get; set; }
		public bool? DereferenceLinks { get; set; }
		public string FileName { get; set; }
		public string Filter { get; set; }
		public int? FilterIndex { get; set; }
		public string InitialDirectory { get; set; }
		public string Title { get; set; }
		public bool? ValidateNames { get; set; }
		public bool? ReturnSafeFileNames { get; set; }
	}

	public class OpenFileDialogEventArgs : FileDialogEventArgs
	{
		public string[] FileNames { get; set; }
		public bool? Multiselect { get; set; }
		public bool? ShowReadOnly { get; set; }
		public bool? ReadOnlyChecked { get; set; }
	}

	public class SaveFileDialogEventArgs : FileDialogEventArgs
	{
		public bool? CreatePrompt { get; set; }
		public bool? OverwritePrompt { get; set; }
	}

	public class SelectFolderDialogEventArgs : DialogEventArgs
	{
		public Environment.SpecialFolder RootFolder { get; set; }
		public string Description { get; set; }
		public string SelectedPath { get; set; }
		public bool ShowNewFolderButton { get; set; }
	}
}
