/*
 * Code-behind for a sign-in dialog that passes its SignatureDialogVM to the base Dialog and puts
 * keyboard focus on the first field the user must fill in. While open, it copies each
 * PasswordBox's SecureString into the view model as it changes, because a PasswordBox password
 * cannot be data-bound. It subscribes to the view model's PropertyChanged when built and
 * unsubscribes when closed.
 */
using SelvaRa.Objects.Application;
using System;
using System.Windows;

namespace DSEServerTool
{
	/// <summary>
	/// Interaction logic for SignatureDialog.xaml
	/// </summary>
	public partial class SignatureDialog : SelvaRa.Library.Wpf.Dialogs.Dialog
	{
		public SignatureDialog(SignatureDialogVM context) : base(context)
		{
			this.InitializeComponent();
			this.UpdateCapsLockState();
			// If the view model's constructor already filled in a user ID, focus goes straight to
			// the password box; otherwise the user ID box gets it.
			if (String.IsNullOrWhiteSpace(context.UserID))
			{
				_tbxUserId.Focus();
			}
			else
			{
				_pwdPassword.Focus();
			}
			
			context.PropertyChanged += HandleContextPropertyChanged;
		}

		protected override void OnClosed(EventArgs e)
		{
			// This relies on DataContext still being the view model given to the constructor, so
			// the handler added there is the one removed here.
			base.OnClosed(e);
			(this.DataContext as System.ComponentModel.INotifyPropertyChanged).PropertyChanged -= HandleContextPropertyChanged;
		}

		private void HandleContextPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "NewPasswordRequired")
			{
			}
		}

		protected override void OnPreviewKeyUp(System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.CapsLock)
			{
				this.UpdateCapsLockState();
			}
		}

		private void UpdateCapsLockState()
		{
			var keyStates = System.Windows.Input.Keyboard.GetKeyStates(System.Windows.Input.Key.CapsLock);
		}

		/// <summary>
		/// Fills the SecurePassword field, which OnAccept authenticates with, rather than the
		/// Password property.
		/// </summary>
		public void PasswordChangedHandler(object sender, RoutedEventArgs args)
		{
			if (DataContext != null)
			{
				(DataContext as SignatureDialogVM).SecurePassword = (sender as System.Windows.Controls.PasswordBox).SecurePassword;
			}
		}

		public void NewPasswordChangedHandler(object sender, RoutedEventArgs args)
		{
			if (DataContext != null)
			{
				(DataContext as SignatureDialogVM).NewPassword = (sender as System.Windows.Controls.PasswordBox).SecurePassword;
			}
		}

		public void ConfirmPasswordChangedHandler(object sender, RoutedEventArgs args)
		{
			if (DataContext != null)
			{
				(DataContext as SignatureDialogVM).ConfirmPassword = (sender as System.Windows.Controls.PasswordBox).SecurePassword;
			}
		}
	}
}
