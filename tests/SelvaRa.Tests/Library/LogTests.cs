using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Logging.Log4Net;
using Xunit;

namespace SelvaRa.Tests.Library
{
    public class LogTests
    {
        [Fact]
        public void EntriesReachEntryAddedAndTheRegisteredLog4NetLoggers()
        {
            var repositoryName = "SelvaRaTests_" + Guid.NewGuid().ToString("N");
            var repository = (Hierarchy)LogManager.CreateRepository(repositoryName);
            var memory = new MemoryAppender();
            repository.Root.AddAppender(memory);
            repository.Configured = true;

            var entries = new List<LogEventArgs>();
            EventHandler<LogEventArgs> handler = (s, e) => { if (e.LogID?.StartsWith("SelvaRaTests") == true) lock (entries) entries.Add(e); };
            Log.EntryAdded += handler;
            try
            {
                using (var log4NetHandler = new Log4NetLogHandler(repositoryName, logAsynchronously: true))
                {
                    log4NetHandler.AddLogger("SelvaRaTests.Library");
                    Log.Info(this, "kept", null, "SelvaRaTests.Library.Log");
                    Log.Error(this, "not registered", new InvalidOperationException(), "SelvaRaTests.Other");
                    log4NetHandler.WaitForLog(5000);
                }
                // After Dispose the handler no longer forwards entries.
                Log.Info(this, "after dispose", null, "SelvaRaTests.Library");
            }
            finally
            {
                Log.EntryAdded -= handler;
            }

            Assert.Equal(new[] { "INFO", "ERROR", "INFO" }, entries.Select(e => e.LogLevel));
            Assert.IsType<InvalidOperationException>(entries[1].Exception);
            var logged = memory.GetEvents().Single();
            Assert.Equal(Level.Info, logged.Level);
            Assert.Equal("SelvaRaTests.Library.Log", logged.LoggerName);
            Assert.Equal("kept", logged.RenderedMessage);
        }

        [Fact]
        public void CreateFileAppenderWritesTheRepositorysEntriesAsXml()
        {
            using (var folder = new TempFile())
            {
                var repositoryName = "SelvaRaTests_" + Guid.NewGuid().ToString("N");
                var appender = Log4NetLogUtil.CreateFileAppender(repositoryName, "xml", folder.Path, "test", "yyyyMMdd",
                    Log4NetLogUtil.LockingModelType.Minimal, true);

                LogManager.GetLogger(repositoryName, "SelvaRaTests").Warn("written to file");
                appender.Close();

                // The file name carries the date and roll number before the kept .xml extension.
                var file = Directory.GetFiles(folder.Path).Single();
                Assert.Matches(@"test\d{8}\.0\.xml$", file);
                var text = File.ReadAllText(file);
                Assert.Contains("written to file", text);
                Assert.Contains("WARN", text);
            }
        }
    }
}
