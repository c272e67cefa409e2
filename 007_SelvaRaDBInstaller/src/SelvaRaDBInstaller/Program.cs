/*
 * Sends every log entry to a new file under the temp folder, builds the configuration from the
 * command line, loads the embedded credential resource and runs the chosen installer. Install type
 * "2" selects EnterpriseInstaller; any other value, or none, selects LocalInstaller. The exit code
 * is 0 on success and ErrorDuringExecution on failure, unless the installer ends the process
 * first.
 */
using System;
using SelvaRa.Library.Logging;
using System.IO;
using System.Reflection;
using System.Security;
using SelvaRa.Services.Sql;

namespace SelvaRaDBInstaller
{
    internal static class Program
    {
        /// <summary>
        /// Shared by Main and the log handler; Main creates it before subscribing to
        /// Log.EntryAdded.
        /// </summary>
        private static StreamWriter _writer = null;

        /// <summary>
        /// Sets up the timestamped log under temp\SelvaRa, loads the bundled credentials, then
        /// runs the local or enterprise installer.
        /// </summary>
        private static void Main()
        {
            var folderName = Path.Combine(Path.GetTempPath(), "SelvaRa");
            if (!Directory.Exists(folderName)) Directory.CreateDirectory(folderName);
            // The name carries the local start time to the second, so each run gets its own file;
            // FileMode.Create overwrites a file from the same second.
            var path = Path.Combine(folderName, $"SchemaInstall_{DateTime.Now:yyyyMMdd_HHmmss}.log");
            _writer = new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.ReadWrite));
            Log.EntryAdded += HandleLogEntryAdded;

            var assem = Assembly.GetExecutingAssembly();
            var exePath = new FileInfo(assem.Location).DirectoryName;
            var config = new InstallConfig(Environment.GetCommandLineArgs(), exePath);

            // The key characters are copied into a SecureString that goes to AuthenticationData
            // before Load reads the embedded credential bytes.
            var secureString = new SecureString();
            var key =
                "CREDENTIAL_KEY_PLACEHOLDER";
            foreach (var ch in key)
                secureString.AppendChar(ch);
            var bytes =
                AuthenticationData.GetResourceFile(assem, "SelvaRaDBInstaller.LinkedFiles.SqlCredentials.bin");
            var creds = new AuthenticationData(secureString);
            creds.Load(bytes);

            DbInstaller installer;
            if (config.InstallType != DbInstaller.EnterpriseServerInstallType)
            {
                installer = new LocalInstaller(creds, config);
            }
            else
            {
                installer = new EnterpriseInstaller(creds, config);
            }

            var installed = installer.Install();
            // The exit code is non-zero when the install fails; the failure is also written to
            // the log.
            var exitCode = 0;
            if (!installed)
            {
                exitCode = (int)ExitCode.ErrorDuringExecution;
                _writer.Write("SelvaRa Elite: Error Installing DB Schema");
                _writer.Flush();
            }

            installer.Dispose();

            Environment.Exit(exitCode);
        }

        /// <summary>
        /// Writes each entry as one line with timestamp, level and message, plus any exception.
        /// Flushing per line keeps the file complete when Terminate ends the process through
        /// Environment.Exit.
        /// </summary>
        private static void HandleLogEntryAdded(object sender, LogEventArgs e)
        {
            string message = e.MessageObject?.ToString() ?? string.Empty;

            if (e.Exception != null)
                message += $" - {e.Exception}";

            _writer.WriteLine(
                $"{DateTime.Now:yyyy-MM-dd_HH:mm:ss:fff}:{e.LogLevel}: {message}");
            _writer.Flush();
        }
    }
}
