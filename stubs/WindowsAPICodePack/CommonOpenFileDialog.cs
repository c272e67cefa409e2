// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (not served by any package registry here): a small
// folder or file picker over the Windows Forms dialogs, with only the members SelvaRa calls.
using System;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
	public enum CommonFileDialogResult
	{
		None = 0,
		Ok = 1,
		Cancel = 2
	}

	/// <summary>
	/// Picks a folder (IsFolderPicker) or a file. FileName holds the chosen path after Ok.
	/// </summary>
	public class CommonOpenFileDialog
	{
		public bool IsFolderPicker { get; set; }
		public bool Multiselect { get; set; }
		public bool EnsurePathExists { get; set; }
		public bool EnsureFileExists { get; set; }
		public string Title { get; set; }
		public string InitialDirectory { get; set; }
		public string FileName { get; private set; }

		public CommonFileDialogResult ShowDialog()
		{
			return Show(null);
		}

		public CommonFileDialogResult ShowDialog(Window owner)
		{
			return Show(owner == null ? null : new OwnerHandle(new WindowInteropHelper(owner).Handle));
		}

		private CommonFileDialogResult Show(Forms.IWin32Window owner)
		{
			Forms.DialogResult result;
			if (IsFolderPicker)
			{
				using (var dialog = new Forms.FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory ?? string.Empty })
				{
					result = dialog.ShowDialog(owner);
					FileName = dialog.SelectedPath;
				}
			}
			else
			{
				using (var dialog = new Forms.OpenFileDialog { Title = Title, InitialDirectory = InitialDirectory, Multiselect = Multiselect,
					CheckPathExists = EnsurePathExists, CheckFileExists = EnsureFileExists })
				{
					result = dialog.ShowDialog(owner);
					FileName = dialog.FileName;
				}
			}
			return result == Forms.DialogResult.OK ? CommonFileDialogResult.Ok
				: result == Forms.DialogResult.Cancel ? CommonFileDialogResult.Cancel : CommonFileDialogResult.None;
		}

		private sealed class OwnerHandle : Forms.IWin32Window
		{
			public OwnerHandle(IntPtr handle) { Handle = handle; }
			public IntPtr Handle { get; }
		}
	}
}
