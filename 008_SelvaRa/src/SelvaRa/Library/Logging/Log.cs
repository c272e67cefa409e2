using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace SelvaRa.Library.Logging
{
    /// <summary>
    /// A static logging class for the application to log entries.
    /// </summary>
    public static class Log
    {
        #region Event

        /// <summary>
        /// Log writes nothing itself. Every entry is only raised through this event, and with no
        /// subscribers it is dropped.
        /// </summary>
        public static event EventHandler<LogEventArgs> EntryAdded;
        #endregion Event

        #region Constructor/Destructor

        /// <summary>
        /// Every level is on by default. Switch levels off through the Is*Enabled properties.
        /// </summary>
        static Log()
        {
            IsTraceEnabled = true;
            IsDebugEnabled = true;
            IsInfoEnabled = true;
            IsWarnEnabled = true;
            IsErrorEnabled = true;
            IsFatalEnabled = true;
        }

        #endregion Constructor/Destructor

        #region Log Worker Methods
        /// <summary>
        /// Log Level of Trace.
        /// </summary>
        public static bool IsTraceEnabled { get; set; }
        /// <summary>
        /// Log Level of Debug.
        /// </summary>
        public static bool IsDebugEnabled { get; set; }

        /// Log Level of Info.
        public static bool IsInfoEnabled { get; set; }
        /// <summary>
        /// Log Level of Warn.
        /// </summary>
        public static bool IsWarnEnabled { get; set; }

        /// <summary>
        /// Log Level of Error.
        /// </summary>
        public static bool IsErrorEnabled { get; set; }

        /// <summary>
        /// Log Level of Fatal.
        /// </summary>
        public static bool IsFatalEnabled { get; set; }

        /// <summary>
        /// These are the level strings passed on in LogEventArgs.LogLevel. Subscribers may compare
        /// against them.
        /// </summary>
        public const string LEVEL_TRACE = "TRACE";
        public const string LEVEL_DEBUG = "DEBUG";
        public const string LEVEL_INFO = "INFO";
        public const string LEVEL_WARN = "WARN";
        public const string LEVEL_ERROR = "ERROR";
        public const string LEVEL_FATAL = "FATAL";

        /// <summary>
        /// Log an trace entry.
        /// </summary>
        /// <param name="caller"> The caller of the method</param>
        /// <param name="lineNumber"> The line number of the caller.  Included in the calling method parameters</param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Trace(object caller, [CallerLineNumber] int lineNumber = 0, string logID = null)
        {
            // The level is checked first, so the stack walk is skipped when trace is off.
            if (IsTraceEnabled)
            {
                // Depth 1 skips Trace itself and lands on the method that called Trace. This is
                // why Trace is NoInlining: if it were inlined, the frame count would shift.
                object message = GetTraceInfo(GetCallingMethod(1), lineNumber);
                // The trace text becomes the message. There is no exception.
                OnEntryAdded(caller, LEVEL_TRACE, logID, message, null);
            }
        }

        /// <summary>
        /// Log an debug entry.
        /// </summary>
        /// <param name="caller"> The caller of the method</param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any)</param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Debug(object caller, object message, Exception exception, string logID = null)
        {
            // Overload for any message object, which passes through unformatted as MessageObject.
            if (IsDebugEnabled)
            {
                OnEntryAdded(caller, LEVEL_DEBUG, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an info entry.
        /// </summary>
        /// <param name="caller"> The caller of the method</param>
        /// <param name="message"> The Log message. </param>
        /// <param name="exception"> The exception that is being logged (if any).</param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(object caller, object message, Exception exception, string logID = null)
        {
            if (IsInfoEnabled)
            {
                OnEntryAdded(caller, LEVEL_INFO, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an Warn entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Warn(object caller, object message, Exception exception, string logID = null)
        {
            if (IsWarnEnabled)
            {
                OnEntryAdded(caller, LEVEL_WARN, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an Warn entry without a caller.
        /// </summary>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Warn(object message, Exception exception = null, string logID = null)
        {
            if (IsWarnEnabled)
            {
                // A null caller is passed as the event sender.
                OnEntryAdded(null, LEVEL_WARN, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an error entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message. </param>
        /// <param name="exception"> The exception that is being logged (if any). </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(object caller, object message, Exception exception, string logID = null)
        {
            if (IsErrorEnabled)
            {
                OnEntryAdded(caller, LEVEL_ERROR, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an fatal error entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Fatal(object caller, object message, Exception exception, string logID = null)
        {
            if (IsFatalEnabled)
            {
                OnEntryAdded(caller, LEVEL_FATAL, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an debug entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Debug(object caller, string message, Exception exception = null, string logID = null)
        {
            // Overload taking a string message. Its exception is optional.
            if (IsDebugEnabled)
            {
                OnEntryAdded(caller, LEVEL_DEBUG, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an debug entry.
        /// </summary>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Debug(string message, Exception exception = null, string logID = null)
        {
            if (IsDebugEnabled)
            {
                OnEntryAdded(null, LEVEL_DEBUG, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an info entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(object caller, string message, Exception exception = null, string logID = null)
        {
            if (IsInfoEnabled)
            {
                OnEntryAdded(caller, LEVEL_INFO, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an info entry without a caller.
        /// </summary>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Info(string message, Exception exception = null, string logID = null)
        {
            if (IsInfoEnabled)
            {
                OnEntryAdded(null, LEVEL_INFO, logID, message, exception);
            }
        }

        /// <summary>
        /// Log a warn entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Warn(object caller, string message, Exception exception = null, string logID = null)
        {
            if (IsWarnEnabled)
            {
                OnEntryAdded(caller, LEVEL_WARN, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an error entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(object caller, string message, Exception exception = null, string logID = null)
        {
            if (IsErrorEnabled)
            {
                OnEntryAdded(caller, LEVEL_ERROR, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an error entry without a caller.
        /// </summary>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Error(string message, Exception exception = null, string logID = null)
        {
            if (IsErrorEnabled)
            {
                OnEntryAdded(null, LEVEL_ERROR, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an fatal error entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="message"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Fatal(object caller, string message, Exception exception = null, string logID = null)
        {
            if (IsFatalEnabled)
            {
                OnEntryAdded(caller, LEVEL_FATAL, logID, message, exception);
            }
        }

        /// <summary>
        /// Log an debug entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="format"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DebugFormat(object caller, FormatString format, Exception exception = null, string logID = null)
        {
            if (IsDebugEnabled)
            {
                // The FormatString is passed unformatted, so the text is built only when a
                // subscriber calls ToString.
                OnEntryAdded(caller, LEVEL_DEBUG, logID, format, exception);
            }
        }

        /// <summary>
        /// Log an info entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="format"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InfoFormat(object caller, FormatString format, Exception exception = null, string logID = null)
        {
            if (IsInfoEnabled)
            {
                OnEntryAdded(caller, LEVEL_INFO, logID, format, exception);
            }
        }

        /// <summary>
        /// Log a warn entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="format"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WarnFormat(object caller, FormatString format, Exception exception = null, string logID = null)
        {
            if (IsWarnEnabled)
            {
                OnEntryAdded(caller, LEVEL_WARN, logID, format, exception);
            }
        }

        /// <summary>
        /// Log an error entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="format"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ErrorFormat(object caller, FormatString format, Exception exception = null, string logID = null)
        {
            if (IsErrorEnabled)
            {
                OnEntryAdded(caller, LEVEL_ERROR, logID, format, exception);
            }
        }

        /// <summary>
        /// Log an fatal error entry.
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="format"> The Log message </param>
        /// <param name="exception"> The exception that is being logged (if any) </param>
        /// <param name="logID"> A string that identifies the group of messages this belongs to, typically the module</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FatalFormat(object caller, FormatString format, Exception exception = null, string logID = null)
        {
            if (IsFatalEnabled)
            {
                OnEntryAdded(caller, LEVEL_FATAL, logID, format, exception);
            }
        }
        /// <summary>
        /// An internal method that will raise the event for an already built log entry
        /// </summary>
        /// <param name="caller"> The caller of the method</param>
        /// <param name="args"> The arguments of the LogEntry</param>
        internal static void ManualEntry(object caller, LogEventArgs args)
        {
            // Raises an entry that was built elsewhere, without checking any level flag.
            EntryAdded?.Invoke(caller, args);
        }

        /// <summary>
        /// A method to convert a method base to a string format.
        /// </summary>
        /// <param name="method"> The method to convert to a trace string</param>
        /// <param name="lineNumber"> The line number to attach to the string</param>
        /// <returns></returns>
        internal static object GetTraceInfo(MethodBase method, int lineNumber)
        {
            // Gives the declaring type and signature, or "Undefined caller" when no method was
            // found.
            string caller = (method != null) ? method.DeclaringType.Name + "::" + BuildMethodSignature(method) : "Undefined caller";
            // Example: "Foo::Bar(x,y) - Line #: 42".
            return caller + string.Format(" - Line #: {0}", lineNumber);
        }

        /// <summary>
        /// An internal method to raise the event for a log entry
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="logLevel"> The log level of the entry </param>
        /// <param name="logID"> The log ID of the entry </param>
        /// <param name="message"> The message of the entry </param>
        /// <param name="exception"> The exception attached to the entry </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnEntryAdded(object caller, string logLevel, string logID, object message, Exception exception)
        {
            // The sender is the given caller, which may be null. LoggerClassType is always
            // typeof(Log).
            EntryAdded?.Invoke(caller,
                new LogEventArgs(logLevel, logID, message, exception, typeof(Log)));
        }

        /// <summary>
        /// An internal method to raise the event for a log entry
        /// </summary>
        /// <param name="caller"> The caller of the method </param>
        /// <param name="logLevel"> The log level of the entry </param>
        /// <param name="logID"> The log ID of the entry </param>
        /// <param name="format"> The message of the entry </param>
        /// <param name="exception"> The exception attached to the entry </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnEntryAdded(object caller, string logLevel, string logID, FormatString format, Exception exception)
        {
            // This overload is chosen for FormatString messages, so the message keeps its deferred
            // type.
            EntryAdded?.Invoke(caller,
                new LogEventArgs(logLevel, logID, format, exception, typeof(Log)));
        }

        /// <summary>
        /// A method to get the calling method with reflection based on the stack depth
        /// given in the stack frame
        /// </summary>
        /// <param name="depth"> The depth of the calling method in the current call stack</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MethodBase GetCallingMethod(int depth)
        {
            // The +1 skips this method's own frame. Depth 0 therefore returns the direct caller of
            // GetCallingMethod.
            StackFrame frame = new StackFrame(depth + 1);
            MethodBase method = frame.GetMethod();
            return method;
        }

        /// <summary>
        /// A method to build a method signature
        /// </summary>
        /// <param name="method"> The method to build a method signature from</param>
        /// <returns></returns>
        private static string BuildMethodSignature(MethodBase method)
        {
            Type type = method?.DeclaringType;

            if (method != null && type != null)
            {
                ParameterInfo[] parameters = method.GetParameters();

                // Constructors and static constructors have names that start with ".", such as
                // ".ctor", so the type name is shown in their place.
                string name = method.Name.StartsWith(".") ? type.Name : method.Name;
                // Only the parameter names are listed, not their types.
                string paramList = String.Join(",", parameters.Select(p => p.Name).ToArray());

                return name + "(" + paramList + ")";
            }

            return "[Unknown calling method]";
        }
        #endregion Log Worker Methods
    }
}
