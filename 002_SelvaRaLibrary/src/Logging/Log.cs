/*
 * Passes log calls to whatever handlers subscribe to the static EntryAdded event, so the actual
 * output can be swapped. Each level method checks its own Is*Enabled switch and then wraps the
 * level, ID, message and exception in a LogEventArgs tagged with typeof(Log). If nothing is
 * subscribed, entries from these methods are dropped. Trace builds its own message from the
 * calling method's stack frame and the line number the compiler supplies. FormatString keeps a
 * format and its arguments apart, so text is produced only when a handler calls ToString.
 */
using SelvaRa.Library.Logging.Log4Net;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace SelvaRa.Library.Logging
{
	// Portable Log abstraction that outsources actual logging to swappable delegated method parameters
	// Trace uses the implicit attribute [CallerLineNumber]
	// Help at https://msdn.microsoft.com/de-de/library/mt653987(v=vs.110).aspx
	public static class Log
	{
		/// <summary>
		/// Level names stored in LogEventArgs.LogLevel, for handlers to compare against when they
		/// route or filter entries.
		/// </summary>
		public const string LEVEL_TRACE = "TRACE";
		public const string LEVEL_DEBUG = "DEBUG";
		public const string LEVEL_INFO = "INFO";
		public const string LEVEL_WARN = "WARN";
		public const string LEVEL_ERROR = "ERROR";
		public const string LEVEL_FATAL = "FATAL";

		/// <summary>
		/// There is one switch per level. When a switch is false, that level's methods return
		/// before any LogEventArgs is built.
		/// </summary>
		public static bool IsTraceEnabled { get; set; }
		public static bool IsDebugEnabled { get; set; }
		public static bool IsInfoEnabled { get; set; }
		public static bool IsWarnEnabled { get; set; }
		public static bool IsErrorEnabled { get; set; }
		public static bool IsFatalEnabled { get; set; }

		/// <summary>
		/// This is the only output path: the caller object arrives as the sender, and the entry
		/// arrives as the event args.
		/// </summary>
		public static event EventHandler<LogEventArgs> EntryAdded;

		/// <summary>
		/// Every level starts enabled, so all entries reach subscribers until the host turns levels
		/// off.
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

		/// <summary>
		/// NoInlining keeps Trace as its own stack frame, which the fixed depth passed to
		/// GetCallingMethod relies on.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Trace(object caller, [CallerLineNumber] int lineNumber = 0, string logID = null)
		{
			if (IsTraceEnabled)
			{
				// Depth 1 becomes frame 2 inside GetCallingMethod: frame 0 is GetCallingMethod,
				// frame 1 is Trace, and frame 2 is the method that called Trace.
				var methodBase = GetCallingMethod(1);
				var message = GetTraceInfo(methodBase, lineNumber);
				OnEntryAdded(caller, LEVEL_TRACE, logID, message, null);
			}
		}

		/// <summary>
		/// The overloads that take an object message require an explicit exception. A call that
		/// passes a string and leaves out the exception therefore binds to the string overloads
		/// further down.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Debug(object caller, object message, Exception exception, string logID = null)
		{
			if (IsDebugEnabled) OnEntryAdded(caller, LEVEL_DEBUG, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Info(object caller, object message, Exception exception, string logID = null)
		{
			if (IsInfoEnabled) OnEntryAdded(caller, LEVEL_INFO, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Warn(object caller, object message, Exception exception, string logID = null)
		{
			if (IsWarnEnabled) OnEntryAdded(caller, LEVEL_WARN, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Warn(object message, Exception exception = null, string logID = null)
		{
			// This overload has no caller parameter, so subscribers get null as the sender.
			if (IsWarnEnabled) OnEntryAdded(null, LEVEL_WARN, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Error(object caller, object message, Exception exception, string logID = null)
		{
			if (IsErrorEnabled) OnEntryAdded(caller, LEVEL_ERROR, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Fatal(object caller, object message, Exception exception, string logID = null)
		{
			if (IsFatalEnabled) OnEntryAdded(caller, LEVEL_FATAL, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Debug(object caller, string message, Exception exception = null, string logID = null)
		{
			if (IsDebugEnabled) OnEntryAdded(caller, LEVEL_DEBUG, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Debug(string message, Exception exception = null, string logID = null)
		{
			if (IsDebugEnabled) OnEntryAdded(null, LEVEL_DEBUG, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Info(object caller, string message, Exception exception = null, string logID = null)
		{
			if (IsInfoEnabled) OnEntryAdded(caller, LEVEL_INFO, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Info(string message, Exception exception = null, string logID = null)
		{
			if (IsInfoEnabled) OnEntryAdded(null, LEVEL_INFO, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Warn(object caller, string message, Exception exception = null, string logID = null)
		{
			if (IsWarnEnabled) OnEntryAdded(caller, LEVEL_WARN, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Error(object caller, string message, Exception exception = null, string logID = null)
		{
			if (IsErrorEnabled) OnEntryAdded(caller, LEVEL_ERROR, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Error(string message, Exception exception = null, string logID = null)
		{
			if (IsErrorEnabled) OnEntryAdded(null, LEVEL_ERROR, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Fatal(object caller, string message, Exception exception = null, string logID = null)
		{
			if (IsFatalEnabled) OnEntryAdded(caller, LEVEL_FATAL, logID, message, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void DebugFormat(object caller, FormatString format, Exception exception = null, string logID = null)
		{
			// A FormatString argument selects the FormatString OnEntryAdded overload, so the
			// message stays unformatted until a handler reads it.
			if (IsDebugEnabled) OnEntryAdded(caller, LEVEL_DEBUG, logID, format, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void InfoFormat(object caller, FormatString format, Exception exception = null, string logID = null)
		{
			if (IsInfoEnabled) OnEntryAdded(caller, LEVEL_INFO, logID, format, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WarnFormat(object caller, FormatString format, Exception exception = null, string logID = null)
		{
			if (IsWarnEnabled) OnEntryAdded(caller, LEVEL_WARN, logID, format, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ErrorFormat(object caller, FormatString format, Exception exception = null, string logID = null)
		{
			if (IsErrorEnabled) OnEntryAdded(caller, LEVEL_ERROR, logID, format, exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void FatalFormat(object caller, FormatString format, Exception exception = null, string logID = null)
		{
			if (IsFatalEnabled) OnEntryAdded(caller, LEVEL_FATAL, logID, format, exception);
		}

		/// <summary>
		/// Raises EntryAdded with args that are already built and skips every level switch. Logger
		/// instances use this to add entries that carry their own ID and typeof(Logger).
		/// </summary>
		internal static void ManualEntry(object caller, LogEventArgs args)
		{
			EntryAdded.Invoke(caller, args);
		}

		internal static object GetTraceInfo(MethodBase method, int lineNumber)
		{
			var callerInfo = method != null ? method.DeclaringType.Name + "::" + BuildMethodSignature(method) : "Undefined caller";
			return $"{callerInfo} - Line #: {lineNumber}";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void OnEntryAdded(object caller, string logLevel, string logID, object message, Exception exception)
		{
			// The null-conditional invoke turns a call with no subscribers into a no-op.
			EntryAdded?.Invoke(caller, new LogEventArgs(logLevel, logID, message, exception, typeof(Log)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void OnEntryAdded(object caller, string logLevel, string logID, FormatString format, Exception exception)
		{
			EntryAdded?.Invoke(caller, new LogEventArgs(logLevel, logID, format, exception, typeof(Log)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static MethodBase GetCallingMethod(int depth)
		{
			// The +1 skips this method's own frame. Passing false skips collecting file and line
			// information for the frame.
			return new System.Diagnostics.StackFrame(depth + 1, false).GetMethod();
		}

		static string BuildMethodSignature(MethodBase method)
		{
			var methodClass = method?.DeclaringType;

			if (method != null && methodClass != null)
			{
				var args = method.GetParameters();
				// Constructor names such as ".ctor" start with a dot, so the class name is used
				// instead, e.g. "Bar(x)".
				var name = !(method.Name.StartsWith(".")) ? method.Name : methodClass.Name;
				// Only parameter names are joined, with no types, so overloads with the same
				// parameter names produce the same signature.
				var argument = String.Join(",", args
						.Select(p => p.Name)
						.ToArray()
				);
				return name + "(" + argument + ")";
			}
			return "[Unknown calling method]";
		}
	}

	/// <summary>
	/// Carries one entry from Log or Logger to the EntryAdded subscribers.
	/// </summary>
	public class LogEventArgs : EventArgs
	{
		public string LogLevel { get; }
		public string LogID { get; }
		public object MessageObject { get; }
		public Exception Exception { get; }

		/// <summary>
		/// Holds the logging class that built the entry: typeof(Log) from Log, or typeof(Logger)
		/// from Logger.
		/// </summary>
		public Type LoggerClassType { get; }

		public LogEventArgs(string logLevel, string logID, object messageObject, Exception exception, Type callerType)
		{
			LogLevel = logLevel;
			LogID = logID;
			MessageObject = messageObject;
			Exception = exception;
			LoggerClassType = callerType;
		}

		/// <summary>
		/// Chosen at compile time for FormatString arguments. The format is stored unformatted in
		/// MessageObject.
		/// </summary>
		public LogEventArgs(string logLevel, string logID, FormatString format, Exception exception, Type callerType)
		{
			LogLevel = logLevel;
			LogID = logID;
			MessageObject = format;
			Exception = exception;
			LoggerClassType = callerType;
		}
	}

	public class FormatString
	{
		public string Format { get; }
		public object[] Args { get; }

		/// <summary>
		/// The params array collects the arguments, e.g. new FormatString("{0} of {1}", 3, 10).
		/// </summary>
		public FormatString(string format, params object[] formatArgs)
		{
			Format = format;
			Args = formatArgs;
		}

		public override string ToString()
		{
			// Formats on each call, e.g. "3 of 10" for the example above. A null Args, as from
			// passing a single null argument, falls back to an empty array, so only formats
			// without placeholders succeed.
			return string.Format(Format, Args ?? new object[] { });
		}
	}

}
