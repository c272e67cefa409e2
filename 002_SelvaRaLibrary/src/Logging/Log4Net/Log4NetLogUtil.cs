using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Util;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SelvaRa.Library.Logging.Log4Net
{
	public static class Log4NetLogUtil
	{
		public enum LockingModelType
		{
			Minimal,
			Exclusive,
			InterProcessLock
		}

		/// <summary>
		/// Call this to initialize log4Net for this assembly.
		/// Log file configuration can be adjusted manually in App.config > log4net settings,
		/// or by using ConfigureGlobalLogging() and CreateFileAppender() methods below after initialization.
		/// </summary>
		public static void InitializeLog4Net()
		{
			// Reads the log4net section of the application config into the default repository.
			XmlConfigurator.Configure();
			// The returned logger is not kept. The call only makes sure a logger for this type
			// exists in the default repository.
			LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		}

		/// <summary>
		/// Returns the first log file path that is found in any FileAppender.
		/// Retrieves the current log file path from the root of the default repository. Chooses the file appender with specified name or
		/// chooses the first file appender that is found (not really safe, better provide the name).
		/// </summary>
		/// <param name="loggerName">Name of the file appender to use (if not specified, the first available file appender will be used).</param>
		public static string GetLogFilePath(string loggerName = null)
		{
			try
			{
				// Get the log file path defined by the matching file appender in this log repository's root.

				var fileAppenders = ((Hierarchy)LogManager.GetRepository()).Root.Appenders.OfType<FileAppender>();
				// Searches only the root appenders of the default repository. Appenders that
				// CreateFileAppender adds to a separately named repository are not found here.
				// Without a name, the first file appender in root order wins.
				var foundLogger = string.IsNullOrEmpty(loggerName) ? fileAppenders.FirstOrDefault() : fileAppenders.FirstOrDefault(p => p.Name == loggerName);
				var loggerfile = foundLogger?.File ?? string.Empty;
				// Returns empty when no matching appender exists or its file has not been created
				// yet, for example before activation.
				if (!string.IsNullOrEmpty(loggerfile) && File.Exists(loggerfile))
				{
					// Turns a relative appender path into an absolute one, resolved against the
					// current directory.
					loggerfile = Path.GetFullPath(loggerfile);
					return loggerfile;
				}
				else return string.Empty;
			}
			catch (Exception ex)
			{
				// Any failure, including a default repository that is not a Hierarchy, is logged
				// and reported as an empty path rather than thrown.
				Log.Error(null, "GetLogFileLocation failed.", ex);
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the first log folder that is found in any FileAppender.
		/// Retrieves the current log file path from the root of the default repository. Chooses the file appender with specified name or
		/// chooses the first file appender that is found (not really safe, better provide the name).
		/// </summary>
		/// <param name="loggerName">See <see cref="GetLogFilePath"/> for help.</param>
		public static string GetLogFolder(string loggerName = null)
		{
			var logFilePath = GetLogFilePath(loggerName);
			var logFolder = string.Empty;
			// Stays empty when no log file was found, so callers only need to check for an empty
			// string.
			if (!string.IsNullOrEmpty(logFilePath)) logFolder = Directory.GetParent(logFilePath)?.FullName ?? string.Empty;
			return logFolder;
		}

		/// <summary>
		/// Create rolling file appender to duplicate the log to another file in the XmlLayoutSchemaLog4j format.
		/// </summary>
		public static FileAppender CreateFileAppender(string repositoryName, string appenderName, string logFolder, string filename, string dateSuffixFormat, LockingModelType lockingModelType,
			bool activateNow)
		{
			// Verify arguments.
			if (appenderName == null) throw new ArgumentNullException(nameof(appenderName));

			// Format the filename.
			if (!Directory.Exists(logFolder)) Directory.CreateDirectory(logFolder);
			var logFilename = Path.Combine(logFolder, filename);
			// The check is case-sensitive: "log.XML" becomes "log.XML.xml".
			if (!logFilename.EndsWith(".xml")) logFilename += ".xml";
			// Lets the path contain log4net pattern tokens. They are expanded once here, when the
			// appender is created.
			var filepattern = new PatternString(logFilename);
			filepattern.ActivateOptions();

			// Define the FileAppender for the XmlLayoutSchemaLog4j format.
			var xmlLayout = new XmlLayoutSchemaLog4j(true);
			FileAppender.LockingModelBase lockModel;
			// Exclusive and any undefined enum value both get ExclusiveLock.
			switch (lockingModelType)
			{
				case LockingModelType.Minimal:
					lockModel = new FileAppender.MinimalLock();
					break;
				case LockingModelType.InterProcessLock:
					lockModel = new FileAppender.InterProcessLock();
					break;
				default:
					lockModel = new FileAppender.ExclusiveLock();
					break;
			}

			// Create a RollingFileAppender, targeting the XmlLayoutSchemaLog4j format, rolling by date and size.
			var rollingFileAppender = new RollingFileAppender
			{
				Name = appenderName,
				File = filepattern.Format(),
				LockingModel = lockModel,
				AppendToFile = true,
				RollingStyle = RollingFileAppender.RollingMode.Composite,
				DatePattern = dateSuffixFormat,
				MaxSizeRollBackups = -1,
				CountDirection = 1,
				StaticLogFileName = false,
				PreserveLogFileNameExtension = true,
				MaxFileSize = 5 * 1024 * 1024,      // 5 MB each
				Layout = xmlLayout
			};

			// Reuse an existing log repository, or create and configure a new one.
			Hierarchy hierarchy;
			// A new repository also gets BasicConfigurator's console appender, so it writes to the
			// console as well as to the XML file.
			if (!LogManager.GetAllRepositories().Any(p => p.Name == repositoryName))
			{
				hierarchy = (Hierarchy)LogManager.CreateRepository(repositoryName);
				hierarchy.Root.Additivity = false;
				BasicConfigurator.Configure(hierarchy);
			}
			else
			{
				// An existing repository is reused as-is. Calling again with the same appender
				// name adds a second appender, and each writes its own output.
				hierarchy = (Hierarchy)LogManager.GetRepository(repositoryName);
			}

			// Attached to the root, so every logger in this repository writes to this file.
			hierarchy.Root.AddAppender(rollingFileAppender);

			// The activateNow parameter can be set to false for file entry changes in Web.config or App.config.
			if (activateNow) rollingFileAppender.ActivateOptions();

			// Return file appender.
			return rollingFileAppender;
		}

		/// <summary>
		/// Global logging threshold configuration.
		/// Set RootLogger to <paramref name="logLevel"/> later when it's determined from App.config or user input.
		/// </summary>
		/// <param name="logLevel">Level for the root logger.</param>
		public static void ConfigureGlobalLogging(Level logLevel)
		{
			// Affects only the default repository. Repositories created by CreateFileAppender keep
			// their own root level.
			var repo = ((Hierarchy)LogManager.GetRepository());

			repo.Root.Level = logLevel;
			// Marks the repository as configured even when no configuration file was loaded.
			repo.Configured = true;
		}
	}
}
