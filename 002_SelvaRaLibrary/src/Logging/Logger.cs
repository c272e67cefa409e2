using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;


namespace SelvaRa.Library.Logging
{
    /// <summary>
    /// A reference to allow for writing log entries using one line of code from anywhere in the application.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Method to manually add a trace log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="lineNumber"> The line number of the call</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Trace(object caller, [CallerLineNumber] int lineNumber = 0)
        {
            // Skips one stack frame so the recorded method is the caller of Trace, not Trace
            // itself.
            object info = Log.GetTraceInfo(Log.GetCallingMethod(1), lineNumber);
            // The level is passed as a plain string that names it.
            OnEntryAdded(caller, "TRACE", _logId, info, null);
        }

        /// <summary>
        /// Method to manually add an debug log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Debug(object caller, object message, Exception exception)
        {
            // Every overload passes this logger's ID, so entries can be grouped by the logger that
            // wrote them.
            OnEntryAdded(caller, "DEBUG", _logId, message, exception);
        }

        /// <summary>
        /// Method to manually add an info log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Info(object caller, object message, Exception exception)
        {
            OnEntryAdded(caller, "INFO", _logId, message, exception);
        }

        /// <summary>
        /// Method to manually add an warn log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Warn(object caller, object message, Exception exception)
        {
            OnEntryAdded(caller, "WARN", _logId, message, exception);
        }

        /// <summary>
        /// Method to manually add an warn log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Warn(object message, Exception exception = null)
        {
            // No caller object is passed; the entry is written with a null caller.
            OnEntryAdded(null, "WARN", _logId, message, exception);
        }

        /// <summary>
        /// Method to manually add an error log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Error(object caller, object message, Exception exception)
        {
            OnEntryAdded(caller, "ERROR", _logId, message, exception);
        }

        /// <summary>
        /// Method to manually add a fatal log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Fatal(object caller, object message, Exception exception)
        {
            OnEntryAdded(caller, "FATAL", _logId, message, exception);
        }

        /// <summary>
        /// Method to manually add a debug log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Debug(object caller, string message, Exception exception = null)
        {
            // The cast picks the object overload of OnEntryAdded instead of the FormatString one.
            OnEntryAdded(caller, "DEBUG", _logId, (object)message, exception);
        }

        /// <summary>
        /// Method to manually add a Info log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Info(object caller, string message, Exception exception = null)
        {
            OnEntryAdded(caller, "INFO", _logId, (object)message, exception);
        }

        /// <summary>
        /// Method to manually add an Info log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Info(string message, Exception exception = null)
        {
            OnEntryAdded(null, "INFO", _logId, (object)message, exception);
        }

        /// <summary>
        /// Method to manually add a warn log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Warn(object caller, string message, Exception exception = null)
        {
            OnEntryAdded(caller, "WARN", _logId, (object)message, exception);
        }

        /// <summary>
        /// Method to manually add a error log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Error(object caller, string message, Exception exception = null)
        {
            OnEntryAdded(caller, "ERROR", _logId, (object)message, exception);
        }

        /// <summary>
        /// Method to manually add an Error log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Error(string message, Exception exception = null)
        {
            OnEntryAdded(null, "ERROR", _logId, (object)message, exception);
        }

        /// <summary>
        /// Method to manually add a fatal log entry
        /// </summary>
        /// <param name="message"> The log entry's message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Fatal(object caller, string message, Exception exception = null)
        {
            OnEntryAdded(caller, "FATAL", _logId, (object)message, exception);
        }

        /// <summary>
        /// Method to manually add a log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="format"> The log entry's formatted message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DebugFormat(object caller, FormatString format, Exception exception = null)
        {
            // Passes the FormatString unchanged, so the text is built only if the entry is
            // actually written.
            OnEntryAdded(caller, "DEBUG", _logId, format, exception);
        }

        /// <summary>
        /// Method to manually add a log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="format"> The log entry's formatted message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InfoFormat(object caller, FormatString format, Exception exception = null)
        {
            OnEntryAdded(caller, "INFO", _logId, format, exception);
        }

        /// <summary>
        /// Method to manually add a log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="format"> The log entry's formatted message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WarnFormat(object caller, FormatString format, Exception exception = null)
        {
            OnEntryAdded(caller, "WARN", _logId, format, exception);
        }

        /// <summary>
        /// Method to manually add a log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="format"> The log entry's formatted message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ErrorFormat(object caller, FormatString format, Exception exception = null)
        {
            OnEntryAdded(caller, "ERROR", _logId, format, exception);
        }

        /// <summary>
        /// Method to manually add a log entry
        /// </summary>
        /// <param name="caller"> The calling object/class or type</param>
        /// <param name="format"> The log entry's formatted message</param>
        /// <param name="exception"> The exception to be logged with the event</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FatalFormat(object caller, FormatString format, Exception exception = null)
        {
            OnEntryAdded(caller, "FATAL", _logId, format, exception);
        }

        /// <summary>
        /// No inlining on all of these keeps the stack frames fixed, so frame-counting lookups skip
        /// the right number of frames.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEntryAdded(object caller, string logLevel, string logID, object message, Exception exception) => Log.ManualEntry(caller, new LogEventArgs(logLevel, logID, message, exception, typeof(Logger)));
        /// <summary>
        /// Logger's type is passed so these frames can be told apart from the caller's frames.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEntryAdded(object caller, string logLevel, string logID, FormatString format, Exception exception) => Log.ManualEntry(caller, new LogEventArgs(logLevel, logID, format, exception, typeof(Logger)));
        #region Fields

        /// <summary>
        /// The log entry's Id
        /// </summary>
        private string _logId;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Contructor for a <see cref="Logger"/> object
        /// </summary>
        /// <param name="logID"> The log ID for log entries created by this instance of logger</param>
        public Logger(string logID = null)
        {
            // A null ID is allowed and is passed along with each entry as is.
            _logId = logID;
        }

        #endregion Constructors
    }

    /// <summary>
    /// A simple timer class for measuring the time taken for a code segment to execute
    /// </summary>
    public class LogTimer
    {
        /// <summary>
        /// One stopwatch per instance; if Start is called again, timing restarts from zero.
        /// </summary>
        private Stopwatch _stopWatch = new Stopwatch();


        #region Constructors

        /// <summary>
        /// Initializes a <see cref="LogTimer"/> instance
        /// </summary>
        public LogTimer()
        {
        }

        /// <summary>
        /// Initializes a <see cref="LogTimer"/> instance and begins timing with a message before the action
        /// </summary>
        /// <param name="message">The message displayed before the timed action</param>
        public LogTimer(string message)
        {
            // Timing starts as soon as the timer is constructed.
            Start(message);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Begins a timed segment
        /// </summary>
        /// <param name="message">The message displayed before the timed action</param>
        public void Start(string message = "")
        {
            // A blank message starts the timer without writing a log entry.
            if (!String.IsNullOrWhiteSpace(message))
                Log.Info(message);
            // Restart resets the elapsed time, so each Start begins a new segment.
            _stopWatch.Restart();
        }

        /// <summary>
        /// Ends a timed segment
        /// </summary>
        public void Stop()
        {
            // Stops without logging; the elapsed time is kept until the next Start.
            _stopWatch.Stop();
        }

        /// <summary>
        /// Ends a timed segment
        /// </summary>
        /// <param name="message">The message displayed after the timed action</param>
        public void Stop(string message)
        {
            // Stopping first means the time spent writing the log entry is not included in the
            // elapsed time.
            _stopWatch.Stop();
            // Shows only the Minutes and Seconds parts: 1 hour 2 min 5 sec appears as "2 min 5
            // sec".
            Log.Info($"{message} | Elapsed Time: {_stopWatch.Elapsed.Minutes} min {_stopWatch.Elapsed.Seconds} sec");
        }

        #endregion
    }
}
