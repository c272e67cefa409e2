using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Library.Wpf.Windows
{
	/// <summary>
	/// Shows dialogs over the root window. The newest open dialog is the active window, so a
	/// dialog raised from within another dialog is owned by it.
	/// </summary>
	public class WindowEventManager : IDisposable
	{
		private readonly List<Window> _openWindows = new List<Window>();
		private Window _rootWindow;

		public Window ActiveWindow
		{
			get
			{
				lock (_openWindows)
					return _openWindows.LastOrDefault(p => p.IsVisible) ?? _rootWindow ?? System.Windows.Application.Current?.MainWindow;
			}
		}

		public void SetRootWindow(Window rootWindow)
		{
			_rootWindow = rootWindow;
		}

		/// <summary>
		/// Creates the dialog on the UI thread and shows it, modally when the request asks; the
		/// result is written to the request. A view model that closed before its dialog was
		/// shown (a progress that finished at once) shows nothing.
		/// </summary>
		protected void ShowDialog(Func<Dialog> createDialog, DialogViewModel context, DialogEventArgs args)
		{
			var owner = ActiveWindow;
			if (owner != null && !owner.Dispatcher.CheckAccess())
			{
				owner.Dispatcher.Invoke(() => ShowDialog(createDialog, context, args));
				return;
			}

			bool closedEarly = false;
			EventHandler<EventArgs<bool?>> earlyClose = (s, e) => closedEarly = true;
			if (context != null)
				context.CloseRequested += earlyClose;
			var dialog = createDialog();
			if (context != null)
				context.CloseRequested -= earlyClose;
			if (closedEarly)
			{
				args.DialogResult = context.DialogResult;
				return;
			}

			if (owner != null && owner != dialog && owner.IsLoaded)
				dialog.Owner = owner;
			lock (_openWindows)
				_openWindows.Add(dialog);
			dialog.Closed += (s, e) => { lock (_openWindows) _openWindows.Remove(dialog); };

			if (args == null || args.IsModal)
			{
				var result = dialog.ShowDialog();
				if (args != null)
					args.DialogResult = context?.DialogResult ?? result;
			}
			else
			{
				dialog.Show();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (_openWindows)
					_openWindows.Clear();
				_rootWindow = null;
			}
		}
	}
}
