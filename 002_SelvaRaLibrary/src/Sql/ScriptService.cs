using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Security;

namespace SelvaRa.Library.Sql
{
	/// <summary>
	/// Runs install and upgrade scripts through sqlcmd against one SQL Server instance. Scripts use
	/// the sqlcmd variable DatabaseName (":setvar DatabaseName ...") for the catalog they build.
	/// </summary>
	public class ScriptService
	{
		private const string SqlCmdFileName = "sqlcmd.exe";
		private static readonly Regex DatabaseNameVariable = new Regex(@"^[ \t]*:setvar[ \t]+DatabaseName[ \t][^\r\n]*",
			RegexOptions.IgnoreCase | RegexOptions.Multiline);

		public ScriptService(string sqlCmdPath, string instancePath, SqlCredential credential)
		{
			SqlCmdPath = sqlCmdPath;
			InstancePath = instancePath;
			Credential = credential;
		}

		public string SqlCmdPath { get; }
		public string InstancePath { get; }
		public SqlCredential Credential { get; }

		/// <summary>
		/// Returns the given path when that file (or sqlcmd.exe in that folder) exists; otherwise
		/// searches the PATH and the SQL Server tool folders under Program Files. Null when none is
		/// found.
		/// </summary>
		public static string FindSqlCmdExe(string sqlCmdPath)
		{
			if (!string.IsNullOrWhiteSpace(sqlCmdPath))
			{
				if (File.Exists(sqlCmdPath)) return sqlCmdPath;
				var inFolder = Path.Combine(sqlCmdPath, SqlCmdFileName);
				if (File.Exists(inFolder)) return inFolder;
			}

			var folders = (Environment.GetEnvironmentVariable("PATH") ?? string.Empty)
				.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList();

			foreach (var programFiles in new[] { Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86 })
			{
				var sqlServer = Path.Combine(Environment.GetFolderPath(programFiles), "Microsoft SQL Server");
				if (!Directory.Exists(sqlServer)) continue;

				// Newest versions first: "Client SDK\ODBC\170\Tools\Binn" and "150\Tools\Binn".
				var odbc = Path.Combine(sqlServer, "Client SDK", "ODBC");
				if (Directory.Exists(odbc))
					folders.AddRange(Directory.GetDirectories(odbc).OrderByDescending(p => p).Select(p => Path.Combine(p, "Tools", "Binn")));
				folders.AddRange(Directory.GetDirectories(sqlServer).OrderByDescending(p => p).Select(p => Path.Combine(p, "Tools", "Binn")));
			}

			foreach (var folder in folders)
			{
				try
				{
					var path = Path.Combine(folder.Trim('"'), SqlCmdFileName);
					if (File.Exists(path)) return path;
				}
				catch (ArgumentException)
				{
					// A PATH entry with characters that are not allowed in a path is skipped.
				}
			}

			return null;
		}

		/// <summary>
		/// Sets the value of the DatabaseName variable in the script, adding the variable at the
		/// top when the script has none.
		/// </summary>
		public static string SetDatabaseNameVariableInScript(string scriptText, string databaseName)
		{
			var line = $":setvar DatabaseName \"{databaseName}\"";
			return DatabaseNameVariable.IsMatch(scriptText)
				? DatabaseNameVariable.Replace(scriptText, line)
				: line + Environment.NewLine + scriptText;
		}

		/// <summary>
		/// Runs the install script from scriptPath. With writeLog the sqlcmd output is also saved
		/// beside the script as a .log file.
		/// </summary>
		public bool InstallSchema(string scriptPath, ScriptFile installScript, bool writeLog, out string output,
			Func<string, string> alterScript = null)
		{
			return RunScript(scriptPath, installScript, writeLog, out output, alterScript);
		}

		/// <summary>
		/// Runs, in version order, each upgrade script newer than currentVersion and not newer than
		/// targetVersion, stopping at the first that fails. True when all ran, or none was needed.
		/// </summary>
		public bool UpdateSchema(string scriptPath, Version currentVersion, Version targetVersion,
			IEnumerable<ScriptFile> upgradeScripts, bool writeLog, out string output, Func<string, string> alterScript = null)
		{
			var allOutput = new StringBuilder();
			var success = true;

			foreach (var script in upgradeScripts.Where(p => p.Version > currentVersion && p.Version <= targetVersion)
				.OrderBy(p => p.Version))
			{
				success = RunScript(scriptPath, script, writeLog, out var scriptOutput, alterScript);
				allOutput.AppendLine(scriptOutput);
				if (!success) break;
			}

			output = allOutput.ToString();
			return success;
		}

		private bool RunScript(string scriptPath, ScriptFile script, bool writeLog, out string output,
			Func<string, string> alterScript)
		{
			var scriptFile = Path.Combine(scriptPath, script.FileName);
			Log.Info($"Running SQL script {scriptFile} on {InstancePath}");

			// The altered text goes to a temporary copy, so the shipped script is never changed.
			var text = File.ReadAllText(scriptFile);
			if (alterScript != null) text = alterScript(text);
			var tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sql");
			File.WriteAllText(tempFile, text, new UTF8Encoding(false));

			try
			{
				var startInfo = new ProcessStartInfo(SqlCmdPath)
				{
					UseShellExecute = false,
					CreateNoWindow = true,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					// -b ends the run with a non-zero exit code at the first error; -f 65001 reads the
					// script as UTF-8.
					Arguments = $"-S \"{InstancePath}\" -b -f 65001 -i \"{tempFile}\""
				};

				if (SqlServerService.IsValidCredential(Credential))
				{
					// The password goes through the environment rather than the command line.
					startInfo.Arguments += $" -U \"{Credential.UserId}\"";
					using (var password = new PinnedString(Credential.Password))
					{
						startInfo.EnvironmentVariables["SQLCMDPASSWORD"] = string.Copy(password.Value);
					}
				}
				else
				{
					startInfo.Arguments += " -E";
				}

				var outputText = new StringBuilder();
				int exitCode;
				using (var process = new Process { StartInfo = startInfo })
				{
					process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (outputText) outputText.AppendLine(e.Data); };
					process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (outputText) outputText.AppendLine(e.Data); };
					process.Start();
					process.BeginOutputReadLine();
					process.BeginErrorReadLine();
					process.WaitForExit();
					exitCode = process.ExitCode;
				}

				output = outputText.ToString();
				if (writeLog)
				{
					File.WriteAllText(Path.Combine(scriptPath, Path.GetFileNameWithoutExtension(script.FileName) + ".log"), output);
				}

				if (exitCode != 0)
				{
					Log.Error($"SQL script {script.FileName} failed with exit code {exitCode}.{Environment.NewLine}{output}");
				}
				return exitCode == 0;
			}
			finally
			{
				File.Delete(tempFile);
			}
		}
	}
}
