/*
 * Forwards entries raised by Log.EntryAdded to log4net. Entries are written either at once on the
 * raising thread or queued on an OrderedTaskScheduler, which writes them in order in the
 * background. The constructor subscribes to the event and Dispose unsubscribes, so forwarding
 * continues until Dispose is called. An optional list of logger names filters which entries pass.
 * WaitForLog lets a caller block until the entries queued so far are written.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using SelvaRa.Library;
using SelvaRa.Library.Logging;

namespace SelvaRa
{
    public class Log4NetLogHandler : IDisposable
    {
        OrderedTaskScheduler _logScheduler;
        log4net.Repository.ILoggerRepository _repository;
        SynchronizedCollection<String> _loggerNames;

        public Log4NetLogHandler(String repositoryName = null, Boolean logAsynchronously = false)
        {
            // A null, empty or whitespace name selects log4net's default repository.
            var isOnDefaultRepository = String.IsNullOrWhiteSpace(repositoryName);
            _repository = isOnDefaultRepository ? log4net.LogManager.GetRepository() : log4net.LogManager.GetRepository(repositoryName);
            // Without a scheduler, each entry is written synchronously inside the event handler.
            _logScheduler = logAsynchronously ? new OrderedTaskScheduler() : null;
            _loggerNames = new SynchronizedCollection<String>();

            Log.EntryAdded += this.HandleLogEntryAdded;
        }
        public IEnumerable<String> LoggerNames
        {
            get { return _loggerNames; }
        }

        public void AddLogger(String loggerName)
        {
            // Names already present are skipped, so each name is held once.
            if (!_loggerNames.Contains(loggerName))
            {
                _loggerNames.Add(loggerName);
            }
        }
        public void RemoveLogger(String loggerName)
        {
            _loggerNames.Remove(loggerName);
        }

        public void WaitForLog(Int32 timeout)
        {
            if (_logScheduler != null)
            {
                var waitHandle = new AutoResetEvent(false);

                // Marker task: the scheduler runs tasks one at a time in queue order, so when it
                // completes, every entry queued before it has been written.
                var waitTask = new Task(() => { waitHandle.Set(); });
                waitTask.Start(_logScheduler);

                // timeout is in milliseconds, and -1 waits indefinitely. The task is disposed only
                // if it finished, because disposing an unfinished task throws.
                if (waitTask.Wait(timeout))
                {
                    waitTask.Dispose();
                }
            }
        }

        protected virtual void HandleLogEntryAdded(Object sender, LogEventArgs e)
        {
            var loggerName = e.LogID;

            if (!this.IsSupportedLogger(loggerName))
            {
                return;
            }

            var level = this.GetLogLevel(e.LogLevel);
            var logEvent = new log4net.Core.LoggingEvent(e.LoggerClassType, log4net.LogManager.GetRepository(), loggerName, level, e.MessageObject, e.Exception);

            if (_logScheduler == null)
            {
                this.GetLogger(logEvent.LoggerName).Logger.Log(logEvent);
            }
            else
            {
                // resolve the location information on the calling thread before logging asynchronously
                String.IsNullOrWhiteSpace(logEvent.LocationInformation.MethodName);

                var logTask = new Task(() => { this.GetLogger(logEvent.LoggerName).Logger.Log(logEvent); });
                logTask.Start(_logScheduler);
            }
        }
        protected virtual log4net.Core.Level GetLogLevel(String logLevel)
        {
            // Matching is case-sensitive. Null, "DEBUG" and any unknown text all map to Debug.
            switch (logLevel)
            {
                case "TRACE": return log4net.Core.Level.Trace;
                case "INFO": return log4net.Core.Level.Info;
                case "WARN": return log4net.Core.Level.Warn;
                case "ERROR": return log4net.Core.Level.Error;
                case "FATAL": return log4net.Core.Level.Fatal;
                default: return log4net.Core.Level.Debug;
            }
        }
        protected virtual Boolean IsSupportedLogger(String loggerName)
        {
            var supported = true;

            // An empty list accepts every logger. Otherwise an unlisted name still passes if one
            // of its dotted prefixes is listed. For "App.Net.Tcp" with "App" registered, the loop
            // would test "App", then "App.Net", then "App.Net.Tcp", and it stops at the first
            // match.
            if (_loggerNames.Count > 0 && !_loggerNames.Contains(loggerName))
            {
                supported = false;

                var loggerParts = loggerName?.Split('.');
                if (loggerParts != null && loggerParts.Length > 1)
                {
                    var partialName = String.Empty;

                    for (var i = 0; i < loggerParts.Length && !supported; i++)
                    {
                        partialName += i > 0 ? $".{loggerParts[i]}" : loggerParts[i];
                        supported = _loggerNames.Contains(partialName);
                    }
                }
            }

            return supported;
        }
        protected virtual log4net.ILog GetLogger(String loggerName)
        {
            // Entries without a logger name go to a logger called Default.
            loggerName = loggerName ?? "Default";
            return _repository != null ? log4net.LogManager.GetLogger(_repository.Name, loggerName) : log4net.LogManager.GetLogger(loggerName);
        }

        public void Dispose()
        {
            // After this, new entries are no longer forwarded, but tasks already queued on the
            // scheduler still run.
            Log.EntryAdded -= this.HandleLogEntryAdded;
        }
    }
}
