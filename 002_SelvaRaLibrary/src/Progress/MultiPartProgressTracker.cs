using SelvaRa.Library.Logging;
using System;
using System.Threading;

namespace SelvaRa.Library.Progress
{
    /// <summary>
    /// The class for performing multiple actions asynchronously, tracking the progress of both the action and all sub actions
    /// </summary>
    public class MultiPartProgressTracker : ProgressTracker, IAggregateProgress<ProgressData>
    {
        #region Fields

        /// <summary>
        /// The progress tracker for keeping track of progress asynchronously
        /// </summary>
        private INotifiedProgress<ProgressData> _subProgress;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Progress update event raised when the progress of the current sub action is updated
        /// </summary>
        public event EventHandler<ProgressEventArgs> SecondaryProgressUpdated;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Contructor for <see cref="ProgressTracker"></see>
        /// </summary>
        /// <param name="cancellationSource"> The CancellationTokenSource allowing for the action to be canceled</param>
        /// <param name="defaultMessage"> A default message to display</param>
        public MultiPartProgressTracker(CancellationTokenSource cancellationSource, string defaultMessage = null) : base(cancellationSource, defaultMessage)
        {
            // Shares the parent's cancellation source, so cancelling the whole operation also
            // cancels the first sub-step.
            SubProgress = new ProgressTracker(this.CancellationTokenSource, defaultMessage);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets or sets the progress tracker for the current sub action
        /// </summary>
        public INotifiedProgress<ProgressData> SubProgress
        {
            // Replacing this detaches the old tracker, so late reports from a finished sub-step
            // are no longer forwarded.
            get { return _subProgress; }
            set
            {
                // Assigning the same tracker again does nothing, so the handler is never attached
                // twice.
                if (_subProgress != value)
                {
                    // Unsubscribing before the swap stops an old tracker from raising
                    // SecondaryProgressUpdated.
                    if (_subProgress != null)
                        _subProgress.ProgressUpdated -= OnSubProgressUpdated;

                    // Null is allowed and simply stops forwarding of sub progress.
                    _subProgress = value;

                    if (_subProgress != null)
                        _subProgress.ProgressUpdated += OnSubProgressUpdated;
                }
            }
        }

        /// <summary>
        /// Starts an initial progress tracker for a synchronous task with sub progress
        /// </summary>
        /// <returns> The started progress tracker for the sub action</returns>
        public INotifiedProgress<ProgressData> StartSubProgress()
        {
            // Reuses the existing tracker and keeps its subscriptions; Reset raises a zeroed
            // report at once.
            if (SubProgress is ProgressTracker tracker)
            {
                tracker.Reset();
            }
            else // Either the progress for the task has already completed or the original task was non-trackable, so we need a new progress tracker
            {
                // Assigning through the property subscribes the new tracker.
                SubProgress = new ProgressTracker(this.CancellationTokenSource, DefaultMessage);
            }

            // The caller reports sub-step progress through this instance.
            return SubProgress;
        }

        /// <summary>
        /// Starts an initial progress tracker for a synchronous task with sub progress
        /// </summary>
        /// <param name="subProgress"> A progess tracker representing the progress of the sub action</param>
        /// <returns> The started progress tracker for the sub action</returns>
        public INotifiedProgress<ProgressData> StartSubProgress(INotifiedProgress<ProgressData> subProgress)
        {
            // The caller's tracker is used as given; its cancellation source is not changed.
            SubProgress = subProgress;
            return SubProgress;
        }

        /// <summary>
        /// Reports only pass through to SecondaryProgressUpdated; this class does not mix them into
        /// its main progress.
        /// </summary>
        private void OnSubProgressUpdated(object sender, EventArgs e)
        {
            // Events with a plain EventArgs are ignored, since they carry no progress values.
            if(e is ProgressEventArgs progress)
                SecondaryProgressUpdated?.Invoke(sender, progress);
        }

        #endregion
    }
}
