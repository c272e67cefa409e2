/*
 * Drives a progress dialog with a second bar that mirrors the sub-task of a multi-part tracker.
 * The constructor seeds the bar from the sub-task's last report and then subscribes to the
 * tracker's SecondaryProgressUpdated event. Each report passes through one handler, which either
 * fills and hides the bar, skips the report, or copies its values into the bar.
 */
using System;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf;

namespace SelvaRa.Library.Wpf.Dialogs
{
    public class AggregateProgressDialogViewModel : ProgressDialogViewModel
    {
        public AggregateProgressDialogViewModel(string title, MultiPartProgressTracker progress)
            : base(title, progress)
        {
            // create a new secondary progress bar
            SecondaryProgress = new ProgressVM();

            // SubProgress may be null or may not be a ProgressTracker; in either case the handler
            // receives null and leaves the bar at its defaults.
            var subTask = (progress.SubProgress as ProgressTracker);
            HandleSecondaryProgressUpdated(this, subTask?.LastProgressReport);
            ShowSecondaryProgress = true;
            progress.SecondaryProgressUpdated += HandleSecondaryProgressUpdated;
        }

        /// <summary>
        /// Gets the progress bar view model for the secondary progress bar.
        /// </summary>
        public ProgressVM SecondaryProgress { get; }

        /// <summary>
        /// Gets whether or not to show the progress bar.
        /// </summary>
        public bool ShowSecondaryProgress
        {
            get { return GetNotifyProperty<bool>(); }
            private set { SetNotifyProperty(value); }
        }

        private void HandleSecondaryProgressUpdated(object sender, ProgressEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            else if (e.IsComplete)
            {
                // A completed report pins the bar at 100 of 100 and hides it. A canceled report
                // that is not complete changes nothing.
                SecondaryProgress.CurrentValue = 100;
                SecondaryProgress.MaxValue = 100;
                ShowSecondaryProgress = false;
            }
            else if (!e.IsCanceled)
            {
                // set the progress
                SecondaryProgress.IsIndeterminate = e.IsUntrackable;
                // With no TotalActions, as for an untrackable step, the bar borrows the main
                // Progress bar's MaxValue as its scale.
                SecondaryProgress.MaxValue = e.TotalActions ?? Progress.MaxValue;
                SecondaryProgress.CurrentValue = e.CompletedActions;
                SecondaryProgress.Message = e.Message;
                SecondaryProgress.ProgressInfo = e.ProgressInfo;
                ShowSecondaryProgress = true;
            }
        }
    }
}
