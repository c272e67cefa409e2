using SelvaRa.Library.Logging;
using System;
using System.Linq;
using System.Threading;

namespace SelvaRa.Library.Progress
{
    /// <summary>
    /// Progress Tracker class for combining the progress of multiple asynchronous tasks into one total progress for UIs to bind to.
    /// </summary>
    public class ProgressTracker : INotifiedProgress<ProgressData>
    {
        #region Properties

        /// <summary>
        /// the default message for this progress tracker
        /// </summary>
        public string DefaultMessage { get; }

        /// <summary>
        /// Gets the last progress report
        /// </summary>
        public ProgressEventArgs LastProgressReport { get; protected set; }

        /// <summary>
        /// Gets or sets the cancellation token source controlling the cancellation of this task
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// Gets the cancellation token from the source
        /// </summary>
        public CancellationToken CancellationToken => CancellationTokenSource?.Token ?? CancellationToken.None;

        /// <summary>
        /// The event raised when the tracker reports progress
        /// </summary>
        public event EventHandler<EventArgs> ProgressUpdated;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Contructor for <see cref="ProgressTracker"></see>
        /// </summary>
        /// <param name="cancellationSource"> The CancellationTokenSource allowing for the action to be canceled</param>
        /// <param name="defaultMessage"> A default message to display</param>
        public ProgressTracker(CancellationTokenSource cancellationSource, string defaultMessage = null)
        {
            // Create a progress tracker to track the progress of this task
            CancellationTokenSource = cancellationSource;
            // Null is allowed; Report and Reset then fall back to a null message.
            DefaultMessage = defaultMessage;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Method for reporting changes in progress of a background operation
        /// </summary>
        /// <param name="progress"> The progress to report </param>
        public virtual void Report(ProgressData progress)
        {
            // Read once, so every field falls back to the same earlier report.
            var lastReport = LastProgressReport;

            // Each null field carries over its value from the last report, so a caller may send
            // only the fields that changed. With no earlier report, the total defaults to 100.
            var args = new ProgressEventArgs(
                progress.CompletedActions ?? lastReport?.CompletedActions ?? 0,
                progress.TotalActions ?? lastReport?.TotalActions ?? 100,
                progress.Message ?? lastReport?.Message ?? DefaultMessage,
                progress.ProgressInfo ?? lastReport?.ProgressInfo,
                (CancellationTokenSource != null) && (progress.CanCancel ?? lastReport?.CanCancel ?? false),
                progress.IsCanceled || (lastReport?.IsCanceled == true),
                progress.IsComplete || (lastReport?.IsCanceled == true),
                progress.IsNotTrackable ?? lastReport?.IsUntrackable ?? false
                );

            // Raised before LastProgressReport is updated, so handlers that read
            // LastProgressReport during the event still see the previous report.
            OnProgressUpdated(args);
            // Stores the uncombined args, so a derived class can rebuild its output from the raw
            // counts.
            LastProgressReport = args;
        }

        /// <summary>
        /// Resets the progress of the tracker back to the default and clears progress information 
        /// </summary>
        public virtual void Reset()
        {
            // Clearing the last report stops values from the earlier run from carrying over into
            // the next Report.
            LastProgressReport = null;
            // Calls the event directly and skips OnProgressUpdated, so an aggregate parent does
            // not rescale this reset report.
            ProgressUpdated?.Invoke(this, new ProgressEventArgs(0, 100, DefaultMessage, string.Empty, false, false, false, false));
        }

        /// <summary>
        /// Raises the ProgressUpdated event, for classes using AggregateProgressTracker class to overwrite
        /// </summary>
        /// <param name="args"> The progress EventArgs for the progress to report </param>
        protected virtual void OnProgressUpdated(ProgressEventArgs args)
        {

            // Overridden by the aggregate tracker to report combined percentages.
            ProgressUpdated?.Invoke(this, args);
        }

        #endregion Methods
    }

    /// <summary>
    /// EventArgs for when progress is updated
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// Constructor for storing variables from when a the event was raised
        /// </summary>
        /// <param name="completedActions"> The number of completed actions</param>
        /// <param name="totalActions"> The total number of actions</param>
        /// <param name="message"> A message about the current operation</param>
        /// <param name="progressInfo"> Progress information on the current operation (Example: copied/total bytes)</param>
        /// <param name="canCancel"> Whether the operation can be canceled</param>
        /// <param name="isCanceled"> Whether the operation has been canceled</param>
        /// <param name="isComplete"> Whether the operation has completed</param>
        /// <param name="isNotTrackable"> Whether the progress of this operation is untrackable</param>
        public ProgressEventArgs(double completedActions, double? totalActions, string message, string progressInfo, bool canCancel, bool isCanceled, bool isComplete, bool isNotTrackable)
        {
            // The total is nullable; the aggregate tracker treats null or zero as no measurable
            // fraction.
            IsUntrackable = isNotTrackable;
            CompletedActions = completedActions;
            TotalActions = totalActions;
            Message = message;
            ProgressInfo = progressInfo;
            CanCancel = canCancel;
            IsCanceled = isCanceled;
            IsComplete = isComplete;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Whether the progress of this action cannot be tracked
        /// </summary>
        public bool IsUntrackable { get; }

        /// <summary>
        /// The number of completed actions of the background operation
        /// </summary>
        public double CompletedActions { get; }

        /// <summary>
        /// The total number of actions for the background operation
        /// </summary>
        public double? TotalActions { get; }

        /// <summary>
        /// The message of the current progress of the background task
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Indicates whether the operation can be canceled
        /// </summary>
        public bool CanCancel { get; }

        /// <summary>
        /// Indicates whether the operation has been canceled
        /// </summary>
        public bool IsCanceled { get; }

        /// <summary>
        /// Indicates whether the background operation has completed
        /// </summary>
        public bool IsComplete { get; }
        /// <summary>
        /// Additional detail about the current action, such as copied and total bytes; the
        /// aggregate tracker uses this slot for the sub-step message.
        /// </summary>
        public string ProgressInfo { get; }

        #endregion Properties
    }

    /// <summary>
    /// Progress information how how much of a task(s) has completed
    /// </summary>
    public class ProgressData
    {
        #region Fields
        /// <summary>
        /// A static object containing all values for a new completed task
        /// </summary>
        public static readonly ProgressData ProgressComplete = new ProgressData(true, false);

        /// <summary>
        /// A static object containing all values for a new canceled task
        /// </summary>
        public static readonly ProgressData ProgressCanceled = new ProgressData(false, true);

        /// <summary>
        /// A static object containing all values for a new untrackable task
        /// </summary>
        public static readonly ProgressData NotTrackable = new ProgressData(true);

        /// <summary>
        /// A static object containing all values for a new trackable task
        /// </summary>
        public static readonly ProgressData Trackable = new ProgressData(false);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A common constructor for a ProgressData object
        /// </summary>
        /// <param name="completedActions"> The number of completed actions </param>
        /// <param name="message"> The message of the current action being processed</param>
        /// <param name="totalActions"> The total number of actions </param>
        /// <param name="canCancel"> Whether the operation can be canceld</param>
        /// <param name="progressInfo"> Additional information on the progress of the current action</param>
        public ProgressData(double? completedActions = null, string progressInfo = null, string message = null, double? totalActions = null, bool? canCancel = null)
        {
            // Fields left null keep their values from the previous report when passed to Report.
            CompletedActions = completedActions;
            TotalActions = totalActions;
            Message = message;
            ProgressInfo = progressInfo;
            CanCancel = canCancel;
        }

        /// <summary>
        /// A constructor to allow users to update progress of an operation without specifying total actions, which can bet set in previous report progress calls
        /// </summary>
        /// <param name="completedActions"> The number of completed actions </param>
        /// <param name="message"> The message of the current action being processed</param>
        public ProgressData(double? completedActions, string message)
        {
            // The total stays null, so Report keeps whatever total was reported before.
            CompletedActions = completedActions;
            Message = message;
        }

        /// <summary>
        /// A constructor to allow users to update progress of an operation without total actions or completed actions
        /// </summary>
        /// <param name="message"> The message of the current action being processed</param>
        public ProgressData(string message)
        {
            // The counts stay null, so the earlier progress stays as it was.
            Message = message;
        }

        /// <summary>
        /// A convenience constructor to allow users to update the number of completed actions without a message
        /// </summary>
        /// <param name="completedActions"> The number of completed actions</param>
        public ProgressData(double completedActions)
        {
            // Only the count changes; the message and total carry over.
            CompletedActions = completedActions;
        }

        /// <summary>
        /// A convenience constructor for updating the progress type.
        /// </summary>
        /// <param name="isNotTrackable"> Determines whether the progress of the operation is trackable</param>
        public ProgressData(bool isNotTrackable)
        {
            // Overrides the tracked flag for this and later reports until it is set again.
            IsNotTrackable = isNotTrackable;
        }

        /// <summary>
        /// A private constructor for creating the progressComplete and progressCanceled static readonlies
        /// </summary>
        /// <param name="isComplete"> Whether the action has completed</param>
        /// <param name="isCanceled"> Whether the action has been canceled</param>
        private ProgressData(bool isComplete, bool isCanceled)
        {
            // IsNotTrackable stays null here, so completing or canceling keeps the earlier tracked
            // state.
            IsComplete = isComplete;
            IsCanceled = isCanceled;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Whether the progress of the operation cannot be tracked
        /// </summary>
        public bool? IsNotTrackable { get; }

        /// <summary>
        /// The number of completed actions
        /// </summary>
        public double? CompletedActions { get; }

        /// <summary>
        /// The total amount of actions to complete
        /// </summary>
        public double? TotalActions { get; }

        /// <summary>
        /// A message providing the message of the current action being completed
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Additional information providing more info about the progress of the current actions (Example: Copied/Total Bytes)
        /// </summary>
        public string ProgressInfo { get; }

        /// <summary>
        /// Whether the current operation can be canceled
        /// </summary>
        public bool? CanCancel { get; }

        /// <summary>
        /// Whether the current operation has been canceled
        /// </summary>
        public bool IsCanceled { get; }

        /// <summary>
        /// Whether the current operation has completed
        /// </summary>
        public bool IsComplete { get; }

        #endregion
    }
}
