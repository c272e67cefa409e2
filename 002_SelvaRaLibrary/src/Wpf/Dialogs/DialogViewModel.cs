using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using SelvaRa.Library.Wpf.Controls;

namespace SelvaRa.Library.Wpf.Dialogs
{
	/// <summary>
	/// Base of a dialog's view model: its title, its buttons and how it closes. The dialog window
	/// listens to CloseRequested and closes itself with the given result.
	/// </summary>
	public class DialogViewModel : ValidatedNotifier
	{
		public DialogViewModel() : this(null) { }

		public DialogViewModel(string title, CancellationTokenSource cancellationSource = null)
		{
			Title = title;
			CancellationSource = cancellationSource;
			Buttons = new ObservableCollection<ButtonContext>();
			LeftButtonGroup = new ObservableCollection<ButtonContext>();
			AcceptCommand = new RelayCommand(p => OnAccept(), p => CanAccept());
			CancelCommand = new RelayCommand(p => OnCancel());
			OtherCommand = new RelayCommand(p => OnOther());
		}

		/// <summary>
		/// Raised by Close with the dialog result.
		/// </summary>
		public event EventHandler<EventArgs<bool?>> CloseRequested;

		public string Title
		{
			get => GetNotifyProperty<string>();
			set => SetNotifyProperty(value);
		}

		public bool? DialogResult
		{
			get => GetNotifyProperty<bool?>();
			private set => SetNotifyProperty(value);
		}

		public CancellationTokenSource CancellationSource { get; }

		/// <summary>
		/// Lets the dialog be minimized, as a login dialog shown before the main window is.
		/// </summary>
		public bool CanMinimize
		{
			get => GetNotifyProperty<bool>();
			set => SetNotifyProperty(value);
		}

		public ObservableCollection<ButtonContext> Buttons { get; }

		/// <summary>
		/// Buttons shown at the dialog's left, apart from the standard ones.
		/// </summary>
		public ObservableCollection<ButtonContext> LeftButtonGroup { get; }

		public ICommand AcceptCommand { get; }
		public ICommand CancelCommand { get; }
		public ICommand OtherCommand { get; }

		/// <summary>
		/// Adds the accept, cancel and other buttons; a null text keeps the default wording. With
		/// leftAlignAccept the accept button joins the left group.
		/// </summary>
		protected void AddStandardButtons(bool showAccept = true, bool showCancel = true, bool showOther = false,
			string acceptText = null, string cancelText = null, string otherText = null, bool leftAlignAccept = false)
		{
			Buttons.Clear();
			if (showAccept)
				(leftAlignAccept ? LeftButtonGroup : Buttons).Add(new ButtonContext(acceptText ?? "OK", AcceptCommand) { IsDefault = true });
			if (showOther)
				Buttons.Add(new ButtonContext(otherText ?? "Other", OtherCommand));
			if (showCancel)
				Buttons.Add(new ButtonContext(cancelText ?? "Cancel", CancelCommand) { IsCancel = true });
		}

		public virtual bool CanAccept()
		{
			return !HasErrors;
		}

		protected virtual void OnAccept()
		{
			Close(true);
		}

		protected virtual void OnCancel()
		{
			CancellationSource?.Cancel();
			Close(false);
		}

		protected virtual void OnOther()
		{
			Close(null);
		}

		public void Close(bool? result)
		{
			DialogResult = result;
			CloseRequested?.Invoke(this, new EventArgs<bool?>(result));
		}

		/// <summary>
		/// Called by the dialog once its window has closed.
		/// </summary>
		public virtual void OnClosed(bool? result) { }
	}
}
