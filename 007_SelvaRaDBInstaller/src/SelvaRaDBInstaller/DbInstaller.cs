/*
 * Builds or upgrades the main SelvaRa catalog and its archive catalog on a SQL Server instance,
 * then sets up logins and roles. A derived class implements Install and calls InstallDatabase.
 * InstallDatabase checks the connection, finds SqlCmd.exe and creates the shared _scriptService,
 * then runs the install, upgrade and soft version-update steps. ConfigureServerLogin and
 * ConfigureAppRole handle the login and role work. Fatal failures go through Terminate, which
 * reports to the Burn pipe, logs and ends the process, so no step after a failed check runs. The
 * schema steps use _scriptService, so InstallDatabase must set it up before any of them run.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Sql;
using SelvaRa.Services.Sql;
using SelvaRaDBInstaller.WiX;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;


namespace SelvaRaDBInstaller
{
    /// <summary>
    /// Holds the credentials and parsed arguments that derived installers share; disposing it
    /// releases the Burn pipe.
    /// </summary>
    abstract class DbInstaller : IDisposable
    {
        #region Constants
        /// <summary>
        /// Install type values as they arrive in the -installtype argument; Program picks the
        /// enterprise installer only for "2" and the local installer for anything else, including a
        /// missing argument.
        /// </summary>
        protected const string LocalHost = "localhost";
        public const string StandaloneInstallType = "0";
        public const string ClientOnlyInstallType = "1";
        public const string EnterpriseServerInstallType = "2";

        /// <summary>
        /// String forms of boolean switch values, matching how InstallConfig keeps every argument
        /// as a raw string.
        /// </summary>
        public const string False = "0";
        public const string True = "1";

        protected const string DefaultSchema = "dbo";
        protected const string HvDbCatalog = "hvdsdb";
        protected const string HvDbArchiveCatalog = "hvdsdb_archive";
        /// <summary>
        /// Reads the schema version from the main catalog; UpgradeSchema parses the value with
        /// System.Version, which needs at least a major.minor form.
        /// </summary>
        protected const string HvVersionQuery = "SELECT TOP 1 [SchemaVersion] FROM DBInfo";
        #endregion

        /// <summary>
        /// Guarded with ?. at each use, so the installer tolerates a null pipe.
        /// </summary>
        protected BurnMessagePipe _burn;
        /// <summary>
        /// Created in InstallDatabase and used by InstallSchema and UpgradeSchema, so those only
        /// work after InstallDatabase has assigned it.
        /// </summary>
        protected ScriptService _scriptService;

        public abstract bool Install();

        /// <summary>
        /// Terminate exits the process, so a missing version, server or instance stops here; _burn
        /// is still null at that point, so these three errors reach only the log.
        /// </summary>
        public DbInstaller(AuthenticationData credentials, InstallConfig config)
        {
            if (config.Version == null) Terminate(ExitCode.MissingTargetVersion, "target version was not defined");
            if (config.Server == null) Terminate(ExitCode.MissingServerName, "server argument was not defined");
            if (config.Instance == null) Terminate(ExitCode.MissingInstanceName, "instance argument was not defined");

            CredentialRepo = credentials;
            Config = config;
            _burn = BurnUtil.CreateBurnPipe(Environment.GetCommandLineArgs());
        }

        #region Properties  
        protected AuthenticationData CredentialRepo { get; }
        protected InstallConfig Config { get; }
        #endregion

        #region Operations
        /// <summary>
        /// Installs or upgrades the main catalog, then always runs the full install script against
        /// the archive catalog; the archive never takes the upgrade path. Any exception in between
        /// ends the process as ErrorDuringExecution with its message and stack trace.
        /// </summary>
        protected void InstallDatabase(DbInstallerService dbService)
        {
            // Probes master with the default 15-second timeout.
            if (!dbService.TestConnection())
                Terminate(ExitCode.UnableToConnectToDatabase, "Failed to connect to database instance");

            // Uses the -sqlcmd= argument when given; an empty result means the schema scripts
            // cannot be run at all.
            var sqlCmdExe = ScriptService.FindSqlCmdExe(Config.SqlCmdPathArg);
            if (string.IsNullOrEmpty(sqlCmdExe))
                Terminate(ExitCode.SqlCmdNotFound, "SqlCmd.exe was not found and is required to install the schema.");

            try
            {
                // sqlcmd connects to the combined server and instance path with the same
                // credential as dbService.
                var instancePath = SqlServerService.BuildFullInstancePath(Config.Server, Config.Instance);
                _scriptService = new ScriptService(sqlCmdExe, instancePath, dbService.Credential);

                var installScript = SelvaRa.Shared.SelvaRaScripts.InstallScriptFile;
                var upgradeScripts = SelvaRa.Shared.SelvaRaScripts.UpgradeScripts;

                InstallOrUpgrade(dbService, installScript, upgradeScripts, HvDbCatalog);

                // Used only to choose the log message in InstallSchema; the archive is installed
                // from the full script whether it exists or not.
                var exists = dbService.CatalogExists(HvDbArchiveCatalog);
                // Rewrites the script's database-name variable so the same install script targets
                // the archive catalog.
                Func<string, string> alterScript = (string scriptText) =>
                    ScriptService.SetDatabaseNameVariableInScript(scriptText, HvDbArchiveCatalog);

                InstallSchema(dbService, Config.ScriptPath, installScript, HvDbArchiveCatalog, exists, alterScript);
            }
            catch (Exception exc)
            {
                Terminate(ExitCode.ErrorDuringExecution, $"An unhandled exception was caught.\n{exc.Message}\n{exc.StackTrace}");
            }
        }

        /// <summary>
        /// Runs a full install when the catalog is absent, or a checked upgrade when it exists. The
        /// upgrade refuses to start if the CRC check of tables and rows fails. Afterwards it clears
        /// the backup, archive and import in-progress flags. CRC values are repopulated only after
        /// a fresh install or after an upgrade that had scripts to apply; a failure there is only
        /// logged.
        /// </summary>
        private void InstallOrUpgrade(DbInstallerService dbService,
            ScriptFile installScript,
            System.Collections.Generic.IEnumerable<ScriptFile> upgradeScripts, string catalog)
        {
            var databaseWasModified = false;
            Func<string, string> alterScript = (string scriptText) =>
                ScriptService.SetDatabaseNameVariableInScript(scriptText, catalog);

            var dataIsUpgradeable = false;

            var existingSchema = dbService.CatalogExists(catalog);
            if (!existingSchema || databaseWasModified)
            {
                InstallSchema(dbService, Config.ScriptPath, installScript, catalog, existingSchema, alterScript);
                dataIsUpgradeable = true;
            }
            else
            {
                // The integrity check runs before any upgrade script touches the data.
                using (var connection = dbService.GetAndOpenSqlConnection(catalog))
                {
                    var crcService = new CrcService(connection);
                    var report = crcService.VerifyTablesAndRows();
                    if (!report.IsValid)
                        Terminate(ExitCode.CrcIntegrityFailure,
                            "The database contains an integrity failure prior to upgrade.");
                }

                // False when no upgrade script is newer than the stored version, which skips the
                // CRC repopulation below.
                dataIsUpgradeable =
                    UpgradeSchema(dbService, Config.ScriptPath, upgradeScripts, installScript.Version, alterScript);

                // Clears all three in-progress flags in one statement, whether or not any script
                // ran.
                var clearProcessingStatus = "UPDATE [DataProcessingStatus] SET " +
                                            "[BackupInProgress] = 0, [ArchiveInProgress] = 0, [ImportInProgress] = 0;";

                if (!dbService.ExecuteNonQuery(catalog, clearProcessingStatus).IsValid)
                    Terminate(ExitCode.UnableToUnlockDatabase,
                        "An unexpected error occurred. Unable to release the data processing lock.");
            }

            // Update CRC data
            if (!dataIsUpgradeable) return;

            // Opens a new connection because the earlier ones were disposed; errors here are
            // logged and the install continues as successful.
            try
            {
                using (var connection = dbService.GetAndOpenSqlConnection(catalog))
                {
                    var crcService = new CrcService(connection);
                    crcService.PopulateDatabaseCrcs(catalog);
                }
            }
            catch (Exception exc)
            {
                Log.Error("Error updating CRC table.", exc);
            }
        }

        /// <summary>
        /// Runs the full install script for one catalog. For a missing catalog, leftover files with
        /// its name are removed first; for an existing one, the branch only logs. A failed script
        /// terminates with SchemaScriptFailed, and the captured output is discarded.
        /// </summary>
        private void InstallSchema(DbInstallerService dbService,
            string scriptPath,
            ScriptFile installScript,
            string catalog,
            bool catalogExists,
            Func<string, string> alterScript)
        {
            if (!catalogExists)
            {
                dbService.RemoveExistingCatalogFiles(catalog);
                Log.Info(null, $"SelvaRa database '{catalog}' not found. Creating database...");
            }
            else
            {
                Log.Info(null, $"SelvaRa database '{catalog}' already exists. Recreating database...");
            }

            Log.Info(null, $"Installing {catalog} schema");
            if (!_scriptService.InstallSchema(scriptPath, installScript, false, out var captureOutput, alterScript))
                Terminate(ExitCode.SchemaScriptFailed, "Schema installation script failed to execute");
        }

        /// <summary>
        /// Moves the main catalog from its stored version to targetVersion with the upgrade
        /// scripts, then records the target version. Returns true only when both steps succeed and
        /// at least one script was newer than the starting version. An unreadable version or any
        /// failed step terminates the process.
        /// </summary>
        private bool UpgradeSchema(DbInstallerService dbService, string scriptPath,
            System.Collections.Generic.IEnumerable<ScriptFile> upgradeScripts, Version targetVersion,
            Func<string, string> alterScript)
        {
            Log.Info(null, $"SelvaRa database already exists. Applying updates...");
            var updateRequired = false;
            var success = false;

            var versionResult = dbService.ExecuteScalar(HvDbCatalog, HvVersionQuery);
            if (versionResult.IsValid)
            {
                var currentVersion = new Version(versionResult.Output as string);
                // Example: stored 2.3 with scripts 2.2, 2.4 and 2.5 gives true because 2.4 and 2.5
                // are newer; stored 2.5 gives false.
                updateRequired = upgradeScripts.Any(script => currentVersion < script.Version);

                // upgrade according to db version
                success = _scriptService.UpdateSchema(
                    scriptPath,
                    currentVersion,
                    targetVersion,
                    upgradeScripts,
                    false, out var captureOutput, alterScript);

                if (success)
                {
                    // Re-read after the scripts ran, so the soft update compares against the
                    // version they left, not the starting one.
                    versionResult = dbService.ExecuteScalar(HvDbCatalog, HvVersionQuery);
                    currentVersion = new Version(versionResult.Output as string);

                    // soft update only db version
                    if (success)
                        success = SoftUpdateHVDbVersion(dbService, HvDbCatalog, currentVersion, targetVersion);
                }
            }

            if (!success)
                Terminate(ExitCode.SchemaScriptFailed, "Schema update script failed to execute");

            // Example: the scripts and the soft update both succeed but no script was newer, so
            // the result is false and InstallOrUpgrade skips the CRC update.
            return success && updateRequired;
        }

        // soft update only changes the DB version because it is not associated with a schema file or
        // any kind of upgrade script
        private bool SoftUpdateHVDbVersion(DbInstallerService dbService, string catalog,
            Version currentVersion, Version targetVersion)
        {
            // Refuses below MinSoftUpgradeVersion; the false return makes UpgradeSchema terminate.
            if (currentVersion < SelvaRa.Shared.SelvaRaScripts.MinSoftUpgradeVersion)
            {
                Log.Error(
                    $"Cannot perform soft upgrade. Database version '{currentVersion}' is less than soft upgrade version '{SelvaRa.Shared.SelvaRaScripts.MinSoftUpgradeVersion}'.");
                return false;
            }

            // Example: current 4.1 with target 4.1 returns true and writes nothing; current 4.1
            // with target 4.2 writes "4.2".
            if (currentVersion >= targetVersion)
                return true;

            var newVersion = targetVersion.ToString();
            // Doubles any ] in the catalog name so it stays one bracketed identifier; the version
            // goes in as a parameter and sets both AppVersion and SchemaVersion on the row with
            // DBInfo_ID 1.
            var sql = string.Concat("UPDATE [", catalog.Replace("]", "]]"), "].[dbo].[DbInfo] SET [AppVersion] = @version",
                ", [SchemaVersion] = @version, [LastUpdated] = GETDATE() WHERE DBInfo_ID = 1");

            var result = dbService.ExecuteNonQuery(catalog, sql, new SqlParameter("@version", newVersion));
            return result.IsValid;
        }

        #endregion

        #region Helpers         
        /// <summary>
        /// Sends the code and message to the Burn pipe, passes restart along with the terminate
        /// notice, logs, disposes and exits with the code. It never returns, so callers need no
        /// code after it.
        /// </summary>
        protected void Terminate(ExitCode exitCode, string message, bool restart = false)
        {
            _burn?.SendError((int)exitCode, message);
            _burn?.SendTerminate((int)exitCode, restart);
            Log.Error(null, message);
            Dispose();
            Environment.Exit((int)exitCode);
        }

        /// <summary>
        /// Acts only when the enterprise credential cannot connect to master within 15 seconds; a
        /// login that already works is left alone. Steps run in order and stop at the first
        /// failure: create or update the login, map it as a user in the main catalog, add the
        /// sysadmin and then dbcreator server roles, wait 15 seconds, and map it in the archive
        /// catalog.
        /// </summary>
        protected void ConfigureServerLogin(DbInstallerService dbService)
        {
            var credential = CredentialRepo.Enterprise;

            if (!dbService.TestCredentials(credential, 15))
            {
                Log.Info("Creating default SQL Login");
                var passed = dbService.AddOrUpdateLogin(credential);

                // A failed login creation ends the process here; later steps share the single
                // check below.
                if (!passed)
                    Terminate(ExitCode.FailedToCreateCredentials, "Failed to create application login.");

                // Add Hv application user to database
                Log.Info("Assigning roles to login");
                passed = dbService.CreateUser(HvDbCatalog, credential.UserId, DefaultSchema);

                if (passed)
                {
                    Log.Info("Add sysadmin to enterprise user");
                    passed = dbService.AddLoginToServerRole(credential.UserId, "sysadmin");

                    if (passed)
                    {
                        Log.Info("Add dbcreator to enterprise user");
                        passed = dbService.AddLoginToServerRole(credential.UserId, "dbcreator");
                    }

                    if (passed)
                    {
                        // wait for enterprise login to replicate across servers
                        Thread.Sleep(15000);

                        Log.Info("Add enterprise user to hvdsarchive");
                        passed = dbService.CreateUser(HvDbArchiveCatalog, credential.UserId, DefaultSchema);
                    }
                }

                if (!passed)
                    Terminate(ExitCode.FailedToCreateCredentials, "Failed to assign database roles to login.");
            }
        }

        /// <summary>
        /// Creates or updates the application role the programs switch to, and grants it the data
        /// permissions on the default schema of the main catalog.
        /// </summary>
        protected void ConfigureAppRole(DbInstallerService dbService)
        {
            var credential = CredentialRepo.AppRole;

            Log.Info("Configuring application role");
            // && skips the grant when the role could not be created or updated.
            var passed = dbService.CreateOrUpdateApplicationRole(HvDbCatalog, DefaultSchema, credential)
                && dbService.GrantSchemaPermissions(HvDbCatalog, DefaultSchema, credential, SqlPermissionAction.GRANT,
                    SqlSchemaPermission.SELECT, SqlSchemaPermission.INSERT, SqlSchemaPermission.UPDATE,
                    SqlSchemaPermission.DELETE, SqlSchemaPermission.EXECUTE);

            if (!passed)
                Terminate(ExitCode.FailedToCreateAppRole, "Failed to configure the application role.");
        }

        /// <summary>
        /// Releases only the pipe; Terminate also calls this, so it runs right before a forced exit
        /// as well.
        /// </summary>
        public void Dispose()
        {
            _burn?.Dispose();
        }
        #endregion
    }
}
