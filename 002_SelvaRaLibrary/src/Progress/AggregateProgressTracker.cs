using SelvaRa.Library.Logging;
using System;
using System.Threading;

namespace SelvaRa.Library.Progress
{
    /// <summary>
    /// The class for combining the progress of multiple action Completions into one overall progress
    /// </summary>
    public class AggregateProgressTracker : ProgressTracker, IAggregateProgress<ProgressData>
    {
        #region Fields

        /// <summary>
        /// The progress tracker for keeping track of progress asynchronously
        /// </summary>
        private INotifiedProgress<ProgressData> _subProgress;

        /// <summary>
        /// The completion percentage of the sub action
        /// </summary>
        private double _subActionPercentComplete;

        /// <summary>
        /// The message of the current sub action in progress
        /// </summary>
        private string _subActionMessage;

        #endregion Fields
        #region Constructors

        /// <summary>
        /// Contructor for <see cref="ProgressTracker"></see>
        /// </summary>
        /// <param name="cancellationSource"> The CancellationTokenSource allowing for the action to be canceled</param>
        /// <param name="defaultMessage"> A default message to display</param>
        public AggregateProgressTracker(CancellationTokenSource cancellationSource, string defaultMessage = null) : base(cancellationSource, defaultMessage)
        {
            // Goes through the property setter, so the first sub-step is already subscribed and
            // its updates affect the overall percentage.
            SubProgress = new ProgressTracker(this.CancellationTokenSource, defaultMessage);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Gets or sets the progress tracker for the current sub action
        /// </summary>
        public INotifiedProgress<ProgressData> SubProgress
        {
            // Only the current sub tracker feeds the overall progress; the ones it replaced are
            // unsubscribed.
            get { return _subProgress; }
            set
            {
                // Assigning the same tracker again does nothing, so one report never counts twice.
                if (_subProgress != value)
                {
                    // Detaching first keeps a finished sub-step from moving the overall value.
                    if (_subProgress != null)
                        _subProgress.ProgressUpdated -= OnSubProgressUpdated;

                    // Null is allowed and stops sub progress from affecting the total.
                    _subProgress = value;
                    if (_subProgress != null)
                    {
                        // Every sub report recomputes the combined progress from the last main
                        // report.
                        _subProgress.ProgressUpdated += OnSubProgressUpdated;

                        // Only fills in a missing source; a sub tracker with its own cancellation
                        // source keeps it.
                        if(value is ProgressTracker tracker && tracker.CancellationTokenSource == null)
                        {
                            // Lets a sub-step that had no source be cancelled together with the
                            // parent, and lets it report CanCancel.
                            tracker.CancellationTokenSource = this.CancellationTokenSource;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts an initial progress tracker for a synchronous task with sub progress
        /// </summary>
        /// <returns> The started progress tracker for the sub action</returns>
        public INotifiedProgress<ProgressData> StartSubProgress()
        {
            // Reusing the tracker keeps its subscription; Reset raises a 0 of 100 report, which
            // also zeroes the sub fraction.
            if (SubProgress is ProgressTracker tracker)
            {
                tracker.Reset();
            }
            else // Either the progress for the task has already completed or the original task was non-trackable, so we need a new progress tracker
            {
                // Assigned through the setter so the handler is attached and a missing
                // cancellation source is filled in.
                SubProgress = new ProgressTracker(this.CancellationTokenSource, DefaultMessage);
            }
            //resets current progress and message
            _subActionPercentComplete = 0;
            // Cleared after Reset so no stale sub-step message is shown with the next main report.
            _subActionMessage = null;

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
            // Cleared before the swap, so the first combined report uses only the completed
            // actions.
            _subActionPercentComplete = 0;
            _subActionMessage = null;
            // Via the setter: subscribes to it and fills in the parent's cancellation source if it
            // has none.
            SubProgress = subProgress;
            return SubProgress;
        }



        /// <summary>
        /// Raises the progress updated event and combines the progress of all sub actions
        /// </summary>
        /// <param name="args"> The combined progress EventArgs</param>
        protected override void OnProgressUpdated(ProgressEventArgs args)
        {
            // When the main count moves forward, the finished sub-step's share is dropped so it is
            // not counted on top of the new completed action.
            if(args.CompletedActions > (LastProgressReport?.CompletedActions ?? 0))
            {
                // Without this reset, the combined value would jump ahead by up to one extra
                // action.
                _subActionPercentComplete = 0;
                _subActionMessage = null;
            }

            //calculates the set completion percent for this action based on the total actions
            double percentFactor = (args.TotalActions > 0) ? (10000 / (double)args.TotalActions) : 0; //Progress percentages calculated using a ratio, with 1 as 100%, and therefore calculating 100 to a two decimal accuracy
            // The args passed to listeners are rescaled, but Report still stores the raw args in
            // LastProgressReport, so later recomputes start from the unscaled counts.
            var combinedArgs = new ProgressEventArgs(
                (int)((args.CompletedActions * percentFactor) + (percentFactor * _subActionPercentComplete)),//The combination of completed percent and progress of sub action over the number allowed for that sub action
                10000,//action percent total is always 10000, 100% to a two decimal accuracy
                args.Message,//main message takes priority
                args.ProgressInfo ?? _subActionMessage,//takes sub progress message unless it's null
                args.CanCancel,
                args.IsCanceled,
                args.IsComplete,
                args.IsUntrackable
                );
            //invokes the base method to raise the combined progress
            base.OnProgressUpdated(combinedArgs);
        }

        #endregion Methods

        #region Events That Invoke Properties

        /// <summary>
        /// The event to listen for when the sub progress updates to update progress calculations
        /// </summary>
        /// <param name="sender"> The object that raised the event </param>
        /// <param name="e"> The progress EventArgs of the sub action </param>
        private void OnSubProgressUpdated(object sender, EventArgs e)
        {
            // Events with a plain EventArgs are ignored.
            if (e is ProgressEventArgs args)
            {
                // A sub-step with no known total adds nothing to the overall percentage.
                _subActionPercentComplete = 0; //initially 0 in case there is no calculable progress for an action
                // Gives a fraction from 0 to 1; for example 30 of 120 gives 0.25.
                if (args.TotalActions > 0)
                    _subActionPercentComplete = args.CompletedActions / (double)args.TotalActions;

                // A finished sub-step stops overriding the main ProgressInfo, so the main message
                // shows again.
                _subActionMessage = (args.IsComplete || _subActionPercentComplete >= 1) ? null : args.Message;

                //update last progress report
                if (LastProgressReport != null)
                    OnProgressUpdated(LastProgressReport);
            }
        }

        #endregion Events That Invoke Properties
    }
}
