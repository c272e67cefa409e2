/*
 * Carries one log entry's level, group ID, message, exception and logger type to EntryAdded
 * handlers. Every value is set once in a constructor and is read-only afterwards.
 */
using System;

namespace SelvaRa.Library.Logging
{
    /// <summary>
    /// LogEventArgs Extension class
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        #region Constructor/Destructor

        public LogEventArgs(string logLevel, string logID, object messageObject, Exception exception, Type callerType)
        {
            LogLevel = logLevel;
            LogID = logID;
            MessageObject = messageObject;
            Exception = exception;
            LoggerClassType = callerType;
        }

        /// <summary>
        /// The FormatString is stored unchanged as the message object, so text is built only when a
        /// handler calls its ToString.
        /// </summary>
        public LogEventArgs(string logLevel, string logID, FormatString format, Exception exception, Type callerType)
        {
            LogLevel = logLevel;
            LogID = logID;
            MessageObject = format;
            Exception = exception;
            LoggerClassType = callerType;
        }

        #endregion Constructor/Destructor

        #region Properties

        public string LogLevel { get; }
        public string LogID { get; }
        public object MessageObject { get; }

        public Exception Exception { get; }

        /// <summary>
        /// Log always passes typeof(Log) here, not the type of the code that logged.
        /// </summary>
        public Type LoggerClassType { get; }

        #endregion  Properties
    }
}
