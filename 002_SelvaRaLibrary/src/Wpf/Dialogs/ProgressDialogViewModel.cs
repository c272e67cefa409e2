using System;
using SelvaRa.Library.Progress;

namespace SelvaRa.Library.Wpf.Dialogs
{
	/// <summary>
	/// Shows a tracker's reports in a progress bar and closes on the final report. Cancel asks the
	/// tracker's token source to stop; the dialog stays open until the work reports back.
	/// </summary>
	public class ProgressDialogViewModel : DialogViewModel
	{
		private readonly ProgressTracker _tracker;

		public ProgressDialogViewModel(string title, ProgressTracker progress) : base(title)
		{
			_tracker = progress;
			Progress = new ProgressVM { MaxValue = 100, IsIndeterminate = true, Message = progress?.DefaultMessage };
			if (progress != null)
			{
				HandleProgressUpdated(progress, progress.LastProgressReport);
				progress.ProgressUpdated += HandleProgressUpdated;
			}
		}

		public ProgressVM Progress { get; }

		public bool CanCancel
		{
			get => GetNotifyProperty<bool>();
			private set => SetNotifyProperty(value);
		}

		protected override void OnCancel()
		{
			_tracker?.CancellationTokenSource?.Cancel();
		}

		public override void OnClosed(bool? result)
		{
			if (_tracker != null)
				_tracker.ProgressUpdated -= HandleProgressUpdated;
			base.OnClosed(result);
		}

		private void HandleProgressUpdated(object sender, EventArgs args)
		{
			if (!(args is ProgressEventArgs e))
				return;
			if (e.IsComplete || e.IsCanceled)
			{
				Close(e.IsComplete);
				return;
			}
			Progress.IsIndeterminate = e.IsUntrackable;
			Progress.MaxValue = e.TotalActions ?? 100;
			Progress.CurrentValue = e.CompletedActions;
			Progress.Message = e.Message ?? _tracker.DefaultMessage;
			Progress.ProgressInfo = e.ProgressInfo;
			CanCancel = e.CanCancel && _tracker.CancellationTokenSource != null;
		}
	}
}
