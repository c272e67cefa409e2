/*
 * Code-behind for a WPF message dialog that takes a MessageDialogViewModel and calls
 * WindowUtil.RemoveIcon on itself.
 */
using System;
using System.Windows.Interop;

using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Library.Wpf.Windows;

namespace SelvaRa.Dialogs {
	public partial class MessageDialog : Dialog {

		public MessageDialog(MessageDialogViewModel context) : base(context) {
			InitializeComponent();
		}

		protected override void OnSourceInitialized(EventArgs e) {
			base.OnSourceInitialized(e);
			// This runs after the base handler, once WPF has created the window's native handle.
			WindowUtil.RemoveIcon(this);
		}

	}

}
