using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Sql;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Validation;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Database;
using SelvaRa.Services.Sql.Shared;
using SelvaRa.Shared;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SelvaRa.Services.Sql
{
    public static class DseDatabaseService
    {

        #region "Constants & Data Members"

        /// <summary>
        /// Represents the minimum length of time to wait after a database is cleared before it is shrunk (in milliseconds).
        /// </summary>
        public const int MinDurationBeforeShrinkMs = 10000;

        /// <summary>
        /// Used to keep track of the last time a database that is cleared
        /// </summary>
        private static readonly Dictionary<DataSourceType, DateTime> _dbClearTimestamp = new Dictionary<DataSourceType, DateTime>();

        #endregion

        #region "Commonly Used Database Methods"

        /// <summary>
        /// Helper method to create a new SqlCommand with correct connection
        /// </summary>
        private static SqlCommand CreateCommand(System.Data.Entity.DbContext ctx, StringBuilder sql)
        {
            return CreateCommand(ctx, sql.ToString());
        }

        /// <summary>
        /// Helper method to create a new SqlCommand with correct connection
        /// </summary>
        private static SqlCommand CreateCommand(System.Data.Entity.DbContext ctx, string sql)
        {
            var conn = ctx.Database.Connection as SqlConnection;
            // The command joins the context's open transaction when there is one. SqlClient
            // rejects a command that has no transaction on a connection that has one.
            var tran = ctx.Database.CurrentTransaction?.UnderlyingTransaction as SqlTransaction;
            return new SqlCommand(Convert.ToString(sql), conn, tran);
        }

        /// <summary>
        /// Returns the number of records in a table for the supplied object type.
        /// </summary>
        /// <typeparam name="T">Type that directly corresponds to a Data object (e.g. Analyzer, TestTube, Protocol, etc.)</typeparam>
        /// <param name="catalog">Name of catalog (i.e. database name) that holds the object type's primary data.</param>
        /// <returns>Number of records in object's table.</returns>
        public static int Count<T>(System.Data.Entity.DbContext ctx, string catalog, string whereSql = "") where T : ObjectBase
        {
            var objName = typeof(T).Name;
            var sql = new StringBuilder();
            // The catalog, the type name and whereSql are concatenated straight into the SQL.
            // whereSql must be a complete clause such as "WHERE ..." or empty.
            sql.AppendLine("SELECT COUNT(*) FROM [" + catalog + "]..[" + objName + "]");
            sql.AppendLine(whereSql);
            var cmd = CreateCommand(ctx, sql);
            // COUNT(*) returns an int, and -1 is returned only when the scalar is not an int, such
            // as null.
            var count = cmd.ExecuteScalar() as int?;
            return count ?? -1;
        }



        /// <summary>
        /// Copies all table records from sourceCatalog to targetCatalog
        /// </summary>
        /// <param name="sourceCatalog">The catalog to copy records from</param>
        /// <param name="targetCatalog">The catalog to copy records to</param>
        /// <returns></returns>
        public static bool CopyTable<T>(System.Data.Entity.DbContext ctx, string sourceCatalog, string targetCatalog,
                                        string whereSql = "", bool hasIdentity = true)
                                        where T : ObjectBase
        {
            var objType = typeof(T);
            var objName = objType.Name;
            // The column list and key come from TableMapping for T. Only the first key column is
            // used for matching, so composite keys match on their first column alone.
            var columnList = string.Join(", ", TableMapping.TableColumns[objType].Select(columnName => "[" + columnName + "]"));
            var keyName = TableMapping.TableKeys[objType].First();
            var sql = new StringBuilder();
            sql.AppendLine("USE [" + targetCatalog + "];");
            // Identity insert lets source key values be copied as they are. It must be turned off
            // again, because only one table per session can have it on.
            if (hasIdentity) { sql.AppendLine("SET IDENTITY_INSERT [" + objName + "] ON;"); }
            sql.AppendLine("MERGE INTO [" + targetCatalog + "].." + "[" + objName + "] AS Target");
            sql.AppendLine("USING (SELECT " + columnList + " FROM [" + sourceCatalog + "].." + "[" + objName + "] ");
            sql.AppendLine(whereSql ?? "");
            sql.AppendLine(") AS Source");
            sql.AppendLine("ON (Target.[" + keyName + "] = Source.[" + keyName + "])");
            // Rows whose key already exists in the target are left unchanged. Only missing rows
            // are inserted, so running the copy again adds nothing.
            sql.AppendLine("WHEN NOT MATCHED THEN");
            sql.AppendLine("INSERT(" + columnList + ") VALUES(" + columnList + ");");
            if (hasIdentity) { sql.AppendLine("SET IDENTITY_INSERT [" + objName + "] OFF;"); }

            // The return value is always true. A SQL failure surfaces as an exception from
            // ExecuteSqlCommand.
            ctx.Database.ExecuteSqlCommand(Convert.ToString(sql));
            return true;
        }

        #endregion

        #region "Database Backup/Restore Methods"

        /// <summary>
        /// Returns the path to the application's temp directory if it exists. Otherwise, it returns the system's temp path.
        /// </summary>
        /// <returns></returns>
        private static string GetTemporaryDirectory()
        {
            var appTempDir = AppConstants.ApplicationTempDir;
            // If the application temp directory is null or missing, the system temp path is used
            // instead.
            return Directory.Exists(appTempDir ?? "") ? appTempDir : Path.GetTempPath();
        }

        /// <summary>
        /// Restores the DataPro 2.0 database from a backup file and updates its schema.
        /// </summary>
        /// <param name="backupFilePath">File name to restore</param>
        /// <returns>true if successful, otherwise false</returns>
        public static bool RestoreDP2DB(string backupFilePath)
        {
            const DataSourceType dataSource = DataSourceType.Dpldb;
            var destCatalog = DbConnectionUtil.GetCatalog(dataSource);

            //restore the archive
            var success = RestoreDb(destCatalog, backupFilePath);

            //update schema
            if (success)
            {
                success = UpdateSchema(CreateScriptService(dataSource), destCatalog);
            }

            return success;
        }

        /// <summary>
        /// Performs the restore operation for the HV database.
        /// </summary>
        /// <param name="restoreFilePath">The file path to the archive to restore</param>
        /// <param name="backupDir">The directory to save the backup (if reason is Backup or Import)</param>
        /// <param name="progress">Allows progress to be tracked</param>
        /// <param name="token">Allows the current operation to be canceled</param>
        /// <returns></returns>
        public static bool RestoreHvdsDB(DatabaseRestoreReason reason,
                                         string restoreFilePath,
                                         string backupDir,
                                         User signer,
                                         IProgress<ProgressData> progress = null,
                                         CancellationToken? token = null)
        {
            const DataSourceType dataSource = DataSourceType.HvdsDb;
            BackupResult backup = null;

            // Every restore except a factory restore first backs up the current database, so the
            // rollback below has a file to return to. A failed backup stops the restore before
            // anything is overwritten.
            if (reason != DatabaseRestoreReason.ArchiveRecovery)
            {
                backup = BackupHvdsDB(DatabaseBackupReason.Restore, backupDir, signer, false, progress, token);
                if (!backup.Success)
                {
                    // A backup that failed without cancellation returns false without an audit
                    // entry. Only a canceled backup is audited here.
                    if (backup.Canceled) DsAuditTrail.Add(DsAuditEvent.DatabaseRestoreAborted);
                    return false;
                }
            }

            var destCatalog = DbConnectionUtil.GetCatalog(dataSource);

            if (progress != null) progress.Report(new ProgressData(DsResources.Progress_RestoringDatabase));
            var success = RestoreDb(destCatalog, restoreFilePath);

            // verify DB integrity
            if (success)
            {
                try
                {
                    var tableInfoService = new TableInfoDataService(dataSource);
                    success = tableInfoService.VerifyDatabaseIntegrity(false);
                    if (!success) Log.Error($"The restore file '{restoreFilePath}' failed the integrity check.");
                }
                catch (Exception ex)
                {
                    success = false;
                    Log.Error($"The integrity check threw an exception on restored file '{restoreFilePath}'.", ex);
                }
            }

            // The schema upgrade runs only after the restored file passes the integrity check, so
            // no scripts are applied to a database that failed it.
            if (success)
            {
                success = UpdateSchema(CreateScriptService(dataSource), destCatalog);
            }

            try
            {
                //update new db date/timestamp and recalculate all CRCs
                if (success)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(dataSource, proxyCreationEnabled: true, autoDetectChangesEnabled: true))
                    {
                        //use non-sync transaction to update CRC values
                        var crcService = new CrcService(ctx.Database.Connection as SqlConnection);
                        // The CRCs are recalculated after the schema upgrade, because scripts may
                        // change the rows the checksums cover.
                        crcService.PopulateDatabaseCrcs(DbConnectionUtil.GetCatalog(dataSource));

                        //update last update timestamp in DBInfo
                        var timestamp = DataServiceUtil.FetchServerTimestamp(ctx);
                        // Single() throws unless DBInfo holds exactly one row. The exception is
                        // not caught here, so it leaves through the finally block after the
                        // process locks are reset.
                        ctx.DBInfoes.Single().LastUpdated = timestamp;

                        //update DataGuard timestamp
                        var dataGuardConfig = ctx.DatabaseConfigs.FirstOrDefault();
                        if (dataGuardConfig != null)
                        {
                            //reset date/time values so existing monitor doesn't attempt to finish current file
                            CrcMonitor.ResetCrcMonitorTable(ctx, CrcMonitor.MonitorResetAction.FinishCurrent);

                            //save normal DataGuard values
                            dataGuardConfig.LastCrcCheckDate = timestamp;
                        }

                        ctx.SaveChanges();
                    }

                    //log audit trail
                    var note = reason == DatabaseRestoreReason.ArchiveRecovery ? DsResources.Audit_FailedArchiveRestore : restoreFilePath;
                    DsAuditTrail.Add(DsAuditEvent.DatabaseFullRestore, signer, note);
                }
                else
                {
                    //rollback restore
                    if (backup == null)
                    {
                        Log.Fatal(null, message: $"Failed to restore selected database. Application is in an unknown state.");
                    }
                    else
                    {
                        // The rollback restores the pre-restore backup over the same catalog.
                        var backupSuccess = RestoreDb(destCatalog, backup.TargetFilePath);
                        if (!backupSuccess)
                        {
                            Log.Fatal(null, message: $"Failed to restore selected database, and failed to restore the backup. " +
                                $"Application is in an unknown state.");
                        }
                    }

                    //log error
                    AppErrorDataService.LogRestoreError(restoreFilePath);
                }
            }
            finally
            {
                //make sure data processing lock is reset
                try
                {
                    // The process locks are reset on every path, including success, failed
                    // rollback and exceptions. A failure to reset is only logged, so it cannot
                    // hide the restore result.
                    DataProcessingService.ResetProcessLocks();
                }
                catch (Exception ex)
                {
                    Log.Error($"Failed to unlock backup/restore process lock.", ex);
                }
            }

            return success;
        }

        /// <summary>
        /// Restores the HV stage database from a previous backup file
        /// </summary>
        /// <param name="backupFilePath">File name to restore</param>
        /// <param name="originalCatalogName">Catalog name stored in the backup file (defaults to the HV catalog)</param>
        /// <returns>true if successful, otherwise false</returns>
        public static bool RestoreHvdsStageDB(string backupFilePath, string originalCatalogName = null)
        {
            const DataSourceType dataSource = DataSourceType.HvdsStageDb;
            var destCatalog = DbConnectionUtil.GetCatalog(dataSource);
            // The logical catalog name inside the backup defaults to the HV catalog, because stage
            // imports are HV backups restored under a different name.
            var sourceCatalog = originalCatalogName ?? DbConnectionUtil.GetCatalog(DataSourceType.HvdsDb);

            //restore the archive
            var success = RestoreDb(destCatalog, backupFilePath, sourceCatalog);

            // verify DB integrity
            if (success)
            {
                try
                {
                    var tableInfoService = new TableInfoDataService(dataSource);
                    success = tableInfoService.VerifyDatabaseIntegrity(false);
                    if (!success) Log.Error($"The restore file '{backupFilePath}' failed the integrity check.");
                }
                catch (Exception ex)
                {
                    success = false;
                    Log.Error($"The integrity check threw an exception on import file '{backupFilePath}'.", ex);
                }
            }

            //update schema
            if (success)
            {
                success = UpdateSchema(CreateScriptService(dataSource), destCatalog);
            }

            return success;
        }

        /// <summary>
        /// Restores the HV archive view database from a previous backup file
        /// </summary>
        /// <param name="backupFilePath">File name to restore</param>
        /// <returns>true if successful, otherwise false</returns>
        public static bool RestoreHvdsArchiveViewDB(string backupFilePath)
        {
            const DataSourceType archiveDataSource = DataSourceType.HvdsArchiveViewDb;
            const DataSourceType archiveSourceDataSource = DataSourceType.HvdsArchiveDb;
            var destCatalog = DbConnectionUtil.GetCatalog(archiveDataSource);
            var archiveSourceCatalog = DbConnectionUtil.GetCatalog(archiveSourceDataSource);

            //restore the archive
            var success = RestoreDb(destCatalog, backupFilePath, archiveSourceCatalog);

            // verify DB integrity
            if (success)
            {
                var service = new TableInfoDataService(archiveDataSource);
                // The integrity check runs only when the restored archive view holds data, so an
                // empty archive skips the check and goes straight to the schema update.
                if (DbContainsData(DataSourceType.HvdsArchiveViewDb))
                {
                    try
                    {
                        success = service.VerifyDatabaseIntegrity(false);
                        if (!success)
                        {
                            Log.Error($"The archive file '{backupFilePath}' failed the integrity check.");
                        }
                    }
                    catch (Exception ex)
                    {
                        success = false;
                        Log.Error($"The integrity check threw an exception on archive view file '{backupFilePath}'.", ex);
                    }
                    if (!success)
                    {
                        // A failed integrity check here throws rather than returning false, so the
                        // caller gets an exception and the load-archive error below is not logged
                        // for it.
                        throw new DataIntegrityException();
                    }
                }
            }

            //update schema
            if (success)
            {
                success = UpdateSchema(CreateScriptService(archiveDataSource), destCatalog);
            }

            //if failed, log the error
            if (!success)
            {
                AppErrorDataService.LogLoadArchiveError(backupFilePath);
            }

            return success;
        }

        /// <summary>
        /// Updates the database schema (as required).
        /// </summary>
        /// <returns></returns>
        private static bool UpdateSchema(ScriptService service, string catalog)
        {
            var isHv = false;
            var currentVersion = GetCurrentDbVersion(catalog);
            // An empty Version (0.0) is the sentinel GetCurrentDbVersion returns on any failure.
            // Scripts are never run against a database whose version is unknown.
            if (currentVersion == new Version())
            {
                //A return value of zero indicates that something went wrong determining the database schema version.
                //Closing the application will prevent corrupting the hvds database with incorrect schema changes.
                return false;
            }

            //Start with schema upgrades and incrementally run each script with a higher number
            IEnumerable<ScriptFile> scripts;
            Version targetVersion;
            if (catalog == DbConnectionUtil.GetCatalog(DataSourceType.Dpldb))
            {
                //The DataPro 2.0 HVDS DB has separate table for its versioning information that therefore requires its own scripts to handle it.
                scripts = DataPro2Scripts.UpgradeScripts;
                // The DataPro 2.0 target is the highest version among its own upgrade scripts.
                // With no scripts it becomes 0.0.
                targetVersion = DataPro2Scripts.UpgradeScripts.OrderBy(p => p.Version).LastOrDefault()?.Version ?? new Version();
            }
            else
            {
                isHv = true;
                scripts = SelvaRaScripts.UpgradeScripts;
                // HV databases target the running application version rather than the last script
                // version.
                targetVersion = AppConstants.AppVersion;

                //cannot upgrade databases older than the minimum upgrade version
                if (currentVersion < SelvaRaScripts.MinUpgradeVersion)
                {
                    Log.Error(string.Format("Upgrades are not supported for databases prior to {0}. Current database file version is '{1}'.", StringFormat.Version(SelvaRaScripts.MinUpgradeVersion), currentVersion));
                    return false;
                }
            }

            //Output folder for schema update logs
            var tempDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SchemaScripts");

            //Replace the database name variable in each script with the current catalog name
            Func<string, string> textPreprocessor = text => ScriptService.SetDatabaseNameVariableInScript(text, catalog);

            //Execute schema upgrade sql scripts
            var success = service.UpdateSchema(tempDir, currentVersion, targetVersion, scripts, true, out _, textPreprocessor);

            //Attempt to perform soft update if new and old version are within DB level version compatibility
            if (success && isHv)
            {
                //Get current version (in case it was updated by script above)
                currentVersion = GetCurrentDbVersion(catalog);
                if (currentVersion < targetVersion)
                {
                    success = SoftUpdateHVDbVersion(catalog, currentVersion, targetVersion);
                    if (success) Log.Info("Soft schema update complete.");
                }
            }

            return success;
        }

        /// <summary>
        /// Returns a ScriptService for the given data source.
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        private static ScriptService CreateScriptService(DataSourceType dataSource)
        {
            //get path to SqlCmd.exe
            var sqlCmdPath = ScriptService.FindSqlCmdExe("");

            var instanceName = DbConnectionUtil.GetDbInstancePath(DbConnectionUtil.GetCatalog(dataSource));
            var credential = DbConnectionUtil.GetCredential(dataSource);

            //still can't find SqlCmd.exe?
            if (sqlCmdPath == null)
            {
                throw new InvalidOperationException("Unable to find SqlCmd.exe executable to perform restore.");
            }

            return new ScriptService(sqlCmdPath, instanceName, credential);
        }

        /// <summary>
        /// Restores SQL database file at restoreFilePath to destCatalog.
        /// </summary>
        /// <param name="destCatalog"></param>
        /// <param name="restoreFilePath"></param>
        /// <returns></returns>
        public static bool RestoreDb(string destCatalog, string restoreFilePath, string sourceCatalog = "")
        {
            var svc = new SqlServerService();
            var success = false;
            var tempSourcePath = "";
            try
            {
                if (!String.IsNullOrWhiteSpace(restoreFilePath))
                {
                    //Determine source data and log file names within backup files
                    sourceCatalog = String.IsNullOrWhiteSpace(sourceCatalog) ? destCatalog : sourceCatalog;
                    using (var destConn = DbConnectionUtil.OpenNewConnection(destCatalog))
                    {
                        var dataDirectory = svc.GetSqlInstanceDataDirectory(destConn.Value);

                        //Copy backup archive to temp directory
                        var tempFileName = Path.GetRandomFileName();
                        // The restore reads a copy in the temp directory under a random name, so
                        // the user's original file is never opened by SQL Server.
                        tempSourcePath = Path.Combine(GetTemporaryDirectory(), tempFileName);
                        Log.Info($"Copying {restoreFilePath} to {tempSourcePath}...");
                        System.IO.File.Copy(restoreFilePath, tempSourcePath, true);

                        Log.Info($"Restoring {destCatalog} from: {tempSourcePath}");
                        var result = svc.RestoreDb(destCatalog, tempSourcePath, destConn.Value, sourceCatalog);
                        // This assigns and tests in one step. success keeps the restore result.
                        if ((success = result.IsValid))
                            Log.Info($"{destCatalog} database restored from file: {tempSourcePath}");
                        else
                            Log.Error("Error restoring database to '" + destCatalog + "'.", result.Exception);
                    }
                }
                else
                {
                    Log.Error("Invalid backup file path: " + restoreFilePath);
                }
            }
            catch (Exception exception)
            {
                Log.Error("Exception in RestoreDB() for catalog: " + destCatalog + " | targetFilePath: " + restoreFilePath, exception);
                success = false;
            }



            //cleanup
            if (!String.IsNullOrWhiteSpace(restoreFilePath) && File.Exists(restoreFilePath))
            {
                try
                {
                    Log.Info("Deleting temp restore file: " + tempSourcePath);
                    File.Delete(tempSourcePath);
                }
                catch { /*best efforts*/ }
            }

            return success;
        }

        /// <summary>
        /// Performs a database backup on the HV database.
        /// </summary>
        /// <param name="reason">The reason for the backup</param>
        /// <param name="backupDir">The directory where the backup file will be saved (null indicates default)</param>
        /// <param name="signer">The user recorded in the audit trail</param>
        /// <param name="isCrcCheckAFailure">Flag indicating if a failed integrity check fails the backup</param>
        /// <param name="progress">Callback interface for reporting the current progress</param>
        /// <param name="token">Allows the current operation to be canceled</param>
        /// <returns></returns>
        public static BackupResult BackupHvdsDB(DatabaseBackupReason reason, string backupDir, User signer, bool isCrcCheckAFailure,
                                                IProgress<ProgressData> progress = null, CancellationToken? token = null)
        {
            var lockDataOperations = reason == DatabaseBackupReason.Manual || reason == DatabaseBackupReason.Restore;
            // Manual backups take both locks. A restore or import holds only the data lock, and an
            // archive holds only the protocol lock.
            var lockDataProtocols = reason == DatabaseBackupReason.Manual || reason == DatabaseBackupReason.Archive;
            const DataSourceType dataSource = DataSourceType.HvdsDb;

            var locked = false;
            try
            {
                //acquire data operation lock if necessary
                if (lockDataOperations)
                {
                    if (progress != null) progress.Report(new ProgressData(DsResources.Progress_WaitingForDataLock));
                    // This keeps retrying the lock until it is acquired or the token is cancelled.
                    // With no token it retries until the lock is acquired.
                    do
                    {
                        locked = DataProcessingService.SetDataProcessLock(DataProcessingType.Import, true);
                        if (locked) break;
                    } while (!token?.IsCancellationRequested ?? true);
                }

                //return early if canceled
                if (token?.IsCancellationRequested ?? false)
                    throw new OperationCanceledException();

                //run integrity check. Note, it is nonblocking and doesn't acquire the data operation lock
                if (progress != null) progress.Report(new ProgressData(DsResources.Progress_VerifyingIntegrityForBackup));
                var tableInfoService = new TableInfoDataService(dataSource);
                var validResult = tableInfoService.VerifyDatabaseIntegrity(true);

                //return early if canceled
                if (token?.IsCancellationRequested ?? false)
                    throw new OperationCanceledException();

                //Backup the database
                if (progress != null) progress.Report(new ProgressData(message: DsResources.Progress_CreatingBackup, canCancel: !lockDataProtocols));
                var hvCatalog = DbConnectionUtil.GetCatalog(dataSource);
                var backupFilePath = GetBackupFilePath(backupDir, hvCatalog, "backup_", validResult ? "bak" : "invalid-bak");
                bool success = false;
                var waitHandle = new ManualResetEventSlim();
                Task.Run(() =>
                {
                    // A backup that finished but failed the integrity check counts as a success
                    // only when isCrcCheckAFailure is false. Either way its file gets the
                    // 'invalid-bak' extension.
                    success = BackupDb(hvCatalog, backupFilePath) && (validResult || !isCrcCheckAFailure);
                    waitHandle.Set();
                });
                // Each backup keeps the lock it runs under alive: a manual backup the Import lock it
                // took above, an archive's backup the archive's Archive lock, and a scheduled backup
                // the Backup lock that the schedule agent holds. A restore's backup leaves this null.
                DataProcessingType? activityToResetApiTimeout = null;
                if (lockDataProtocols) activityToResetApiTimeout = locked ? DataProcessingType.Import : DataProcessingType.Archive;
                else if (!lockDataOperations) activityToResetApiTimeout = DataProcessingType.Backup;
                // -1 is an infinite wait, which happens only for a restore's backup.
                var waitTimeout = activityToResetApiTimeout.HasValue ? 300000 : -1;
                // The backup runs on a worker thread while this thread wakes every 300000 ms (five
                // minutes) to mark the chosen activity as still busy. When no activity needs that,
                // the timeout is -1 and the wait is unbounded.
                while (!waitHandle.Wait(waitTimeout))
                {
                    DataProcessingService.UpdateProcessActivity(activityToResetApiTimeout.Value);
                }
                var result = new BackupResult(success, false, backupFilePath);

                //log audit trail
                if (result.Success)
                {
                    var eventId = reason == DatabaseBackupReason.Manual
                        ? DsAuditEvent.DatabaseBackup
                        : reason == DatabaseBackupReason.Archive
                            ? DsAuditEvent.DatabaseBackupForArchive
                            : DsAuditEvent.DatabaseAutoBackup;
                    DsAuditTrail.Add(eventId, signer, result.TargetFilePath);

                    //record last backup time in the database
                    ConfigDataService.UpdateLastBackupTime();
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                Log.Info("Backup canceled");
                var resultCanceled = new BackupResult(false, true);
                if (lockDataOperations)
                {
                    // A canceled backup is audited as an error only when it was waiting on the
                    // data lock, which covers manual and restore/import backups.
                    DsAuditTrail.Add(DsAuditEvent.DatabaseBackupAborted);
                }

                return resultCanceled;
            }
            catch (Exception ex)
            {
                Log.Error("Error during backup", ex);
                var result = new BackupResult(false, false);
                return result;
            }
            finally
            {
                //free data operation lock
                if (locked) DataProcessingService.SetDataProcessLock(DataProcessingType.Import, false);
            }
        }

        /// <summary>
        /// Performs a database backup on the HV archive database.
        /// </summary>
        /// <param name="backupDir">The directory where the backup file will be saved (null indicates default)</param>
        /// <returns></returns>
        public static BackupResult BackupHvdsArchiveDB(string backupDir)
        {
            var catalog = DbConnectionUtil.GetCatalog(DataSourceType.HvdsArchiveDb);
            var destPath = GetBackupFilePath(backupDir, catalog, "", "arc");
            var backup = BackupDb(catalog, destPath);
            var result = new BackupResult(backup, false, destPath);
            return result;
        }

        /// <summary>
        /// Constructs a unique backup file path.
        /// </summary>
        /// <param name="backupDir">The directory where the backup file will be saved</param>
        /// <param name="catalog">The name of the database catalog to backup</param>
        /// <param name="filePrefix">The file name prefix (e.g. 'backup_' or 'import_')</param>
        /// <param name="ext">The file extension (e.g. 'bak' or 'arc')</param>
        /// <returns></returns>
        private static string GetBackupFilePath(string backupDir, string catalog, string filePrefix, string ext)
        {
            // The name is the catalog, the prefix and a local timestamp. Example: catalog 'X',
            // prefix 'backup_', 14:05:09 on day 3 of month 2 of 2021 gives
            // X_backup_2021_02_03_140509.bak.
            var dateStr = DateTime.Now.ToString("yyyy_MM_dd_HHmmss");
            var fileName = catalog + "_" + filePrefix + dateStr;
            // A null directory means the default location, the public documents folder, which is
            // also where a backup goes when no backup folder is configured.
            var fileNameWithSlashes = Path.Combine(backupDir ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), fileName);
            var destFileName = fileNameWithSlashes + "." + ext;
            int count = 1;
            // If that name is taken, a counter is inserted before the extension:
            // X_backup_..._140509(1).bak, then (2), and so on until a free name is found.
            while (File.Exists(destFileName))
                destFileName = fileNameWithSlashes + string.Format("({0}).{1}", count++, ext);
            return destFileName;
        }

        /// <summary>
        /// Backs up the supplied database catalog to the destination file path.
        /// </summary>
        /// <param name="catalog">The catalog to back up.</param>
        /// <param name="destFilePath">The file path of the backup file.</param>
        /// <returns></returns>
        private static bool BackupDb(string catalog, string destFilePath)
        {
            var svc = new SqlServerService();
            var success = false;
            try
            {
                var backupFileName = Path.GetFileName(destFilePath);
                // SQL Server writes the backup into the temp directory first. The finished file is
                // then copied to the destination and the temp file is deleted.
                var backupTempPath = Path.Combine(GetTemporaryDirectory(), backupFileName);
                var dest = destFilePath;

                Log.Info($"Backing up {catalog} to temp folder: {backupTempPath}");
                using (var conn = DbConnectionUtil.OpenNewConnection(catalog))
                {
                    Log.Info("Backup connection: " + conn);
                    var result = svc.BackupDb(catalog, backupTempPath, conn.Value);
                    success = result.IsValid;
                    if (success)
                    {
                        //copy backup and delete temp file
                        Log.Info($"Moving {catalog} backup from {backupTempPath} to {dest}");
                        // File.Copy without overwrite throws if the destination exists.
                        // GetBackupFilePath chooses a name that did not exist when it ran.
                        File.Copy(backupTempPath, dest);
                        File.Delete(backupTempPath);
                    }
                    else
                        Log.Error("Error create backup of '" + catalog + "'.", result.Exception);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in ExecuteBackup", ex);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Converts an enumerable list of type T into a DataTable.
        /// </summary>
        /// <typeparam name="T">Must inherit from ObjectBase</typeparam>
        /// <param name="items">The list of objects to convert.</param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(DataSourceType source, IEnumerable<T> items) where T : ObjectBase
        {
            //initialize a new table
            Type type = typeof(T);
            DataTable tb = new DataTable(type.Name);

            //add columns
            var columnNames = TableMapping.TableColumns[type];
            // Only public instance properties named in the mapping fill the row. Mapped columns
            // with no matching property stay DBNull.
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => columnNames.Contains(p.Name));
            // Columns are added untyped, so every column in the table is a string column. Values
            // set on the row are converted to strings.
            foreach (var field in columnNames)
                tb.Columns.Add(field);

            //add rows
            foreach (var item in items)
            {
                var row = tb.NewRow();
                foreach (var prop in properties)
                    row[prop.Name] = prop.GetValue(item);
                tb.Rows.Add(row);
            }

            return tb;
        }

        /// <summary>
        /// Returns a dynamic expression for the specified property name.
        /// </summary>
        /// <typeparam name="T">The entity type to retrieve.</typeparam>
        /// <param name="propertyName">The name of the key property.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Expression<Func<T, object>> GetPropertyExpression<T>(string propertyName)
        {
            var xParameter = Expression.Parameter(typeof(T), "p");
            // The property value is boxed to object so one expression type serves columns of any
            // type.
            var xExpressionBody = Expression.Convert(Expression.Property(xParameter, propertyName), typeof(object));
            return Expression.Lambda<Func<T, object>>(xExpressionBody, new[] { xParameter });
        }

        /// <summary>
        /// Performs a bulk insert or update operation on the supplied database entity.
        /// </summary>
        /// <typeparam name="T">The entity type to insert/update.</typeparam>
        /// <param name="dataSource">The database to update.</param>
        /// <param name="data">The records to update.</param>
        /// <param name="updateIdentityKeys">Flag indicating if identity keys should be updated to match the database.</param>
        /// <param name="options">SqlBulkCopy options.</param>
        /// <param name="isKeyIdentity">Flag indicating if record keys are created by SQL or the client.</param>
        /// <param name="batchSize">The number of records to process in a single database call.</param>
        /// <param name="timeout">The amount of time (in seconds) to wait for a database operation to complete.</param>
        /// <returns>True if the operation succeeded, otherwise false.</returns>
        internal static bool BulkInsertOrUpdate<T>(DataSourceType dataSource, IEnumerable<T> data, bool updateIdentityKeys = false,
                                                   SqlBulkCopyOptions options = SqlBulkCopyOptions.Default,
                                                   bool isKeyIdentity = true,
                                                   int batchSize = 1000,
                                                   int timeout = 600)
                                                   where T : ObjectBase
        {
            var success = false;
            using (var ctx = DataServiceUtil.CreateHvContext(dataSource, proxyCreationEnabled: true, autoDetectChangesEnabled: false))
            using (var tran = ctx.Database.BeginTransaction())
            {
                success = BulkInsertOrUpdate<T>(ctx, data, updateIdentityKeys, options, isKeyIdentity, batchSize, timeout);
                // The whole bulk operation commits or rolls back as one transaction. An exception
                // from the inner call leaves the using block, and the disposed transaction is
                // rolled back.
                if (success) tran.Commit(); else tran.Rollback();
            }

            return success;
        }

        /// <summary>
        /// Performs a bulk insert or update operation on the supplied database entity.
        /// </summary>
        /// <typeparam name="T">The entity type to insert/update.</typeparam>
        /// <param name="ctx">The database context to update.</param>
        /// <param name="data">The records to update.</param>
        /// <param name="updateIdentityKeys">Flag indicating if identity keys should be updated to match the database.</param>
        /// <param name="options">SqlBulkCopy options.</param>
        /// <param name="isKeyIdentity">Flag indicating if record keys are created by SQL or the client.</param>
        /// <param name="batchSize">The number of records to process in a single database call.</param>
        /// <param name="timeout">The amount of time (in seconds) to wait for a database operation to complete.</param>
        /// <returns>True if the operation succeeded, otherwise false.</returns>
        internal static bool BulkInsertOrUpdate<T>(HVDSContext ctx, IEnumerable<T> data, bool updateIdentityKeys,
                                                   SqlBulkCopyOptions options = SqlBulkCopyOptions.Default,
                                                   bool isKeyIdentity = true,
                                                   int batchSize = 1000,
                                                   int timeout = 600)
                                                   where T : ObjectBase
        {
            var success = false;

            //Extract table info
            var type = typeof(T);
            var keyNames = TableMapping.TableKeys[type];
            var columnNames = TableMapping.TableColumns[type];

            //Set command timeout
            ctx.Database.CommandTimeout = 60;

            try
            {
                //Perform CRC update for appropriate entities
                if (typeof(ICrcRecord).IsAssignableFrom(type))
                {
                    // CRCs are computed on each item before the bulk write so the stored rows
                    // carry current checksums.
                    foreach (var crcEnabledItem in data)
                    {
                        CrcObjectService.UpdateObjectCrc(crcEnabledItem);
                    }
                }

                //Initialize bulk operation
                var operation = new SqlBulkTools.BulkOperations().
                                    Setup<T>().
                                    ForCollection(data).
                                    WithTable(type.Name).
                                    WithBulkCopySettings(new SqlBulkTools.BulkCopySettings()
                                    {
                                        BatchSize = batchSize,
                                        BulkCopyTimeout = timeout,
                                        SqlBulkCopyOptions = options
                                    });

                //Add columns
                SqlBulkTools.BulkAddColumn<T> addColumn = null;
                foreach (var columnName in columnNames)
                {
                    var propertyExpression = GetPropertyExpression<T>(columnName);
                    addColumn = addColumn == null ? operation.AddColumn(propertyExpression) : addColumn.AddColumn(propertyExpression);
                }
                // A type with no mapped columns returns false without writing anything.
                if (addColumn == null) return false;

                //Build SQL expression for key name
                var keyExpression = GetPropertyExpression<T>(keyNames.FirstOrDefault());
                var finalBulkOperation = addColumn.BulkInsertOrUpdate();
                // InputOutput writes the identity values generated by the database back into the
                // objects. Input only sends the values the client supplies.
                if (isKeyIdentity) finalBulkOperation = finalBulkOperation != null ? finalBulkOperation.SetIdentityColumn(keyExpression, updateIdentityKeys ? SqlBulkTools.Enumeration.ColumnDirectionType.InputOutput : SqlBulkTools.Enumeration.ColumnDirectionType.Input) : null;
                var conn = ctx.Database.Connection as SqlConnection;
                finalBulkOperation.MatchTargetOn(keyExpression).Commit(conn, ctx.Database.CurrentTransaction?.UnderlyingTransaction as SqlTransaction);
                // The security table is updated for this type after the commit call. Any exception
                // is logged and rethrown, so this method either returns true or throws.
                ctx.UpdateSecurityTable(new List<Type> { type });
                success = true;
            }
            catch (Exception ex)
            {
                Log.Error("Error during bulk insert/update", ex);
                throw;
            }

            return success;
        }

        /// <summary>
        /// Determines the schema version for the supplied database catalog.
        /// </summary>
        /// <param name="catalog">The database catalog to examine.</param>
        /// <returns>The version number of the database or new version() if catalog is empty, not a valid SelvaRa database or an error condition is encountered.</returns>
        private static Version GetCurrentDbVersion(string catalog)
        {
            Version version = null;

            //attempt to determine the database version based on the catalog name
            try
            {
                using (var conn = DbConnectionUtil.OpenNewConnection(catalog))
                {
                    if (DbConnectionUtil.GetDataSourceType(catalog) == DataSourceType.Dpldb)
                    {
                        // Versions are ordered numerically by casting each part to int, so release
                        // 10 sorts above release 9 instead of below it as text would.
                        var sql = @"SELECT TOP 1 * FROM [" + catalog + "].[dpldb].[SchemaChangeLog] ORDER BY cast(MajorReleaseNumber as int) DESC, cast(MinorReleaseNumber as int) DESC, cast(PointReleaseNumber as int) DESC";
                        using (var reader = SqlServerService.ExecuteReader(sql, conn.Value, null).Output)
                        {
                            if (reader != null && reader.Read())
                            {
                                // The four parts form major.minor.point.schema.
                                version = new Version($"{reader["MajorReleaseNumber"]}.{reader["MinorReleaseNumber"]}.{reader["PointReleaseNumber"]}.{reader["SchemaReleaseNumber"]}");
                            }
                        }
                    }
                    else
                    {

                        var result = SqlServerService.ExecuteScalar("SELECT TOP 1 [SchemaVersion] FROM [" + catalog + "].[dbo].[DBInfo]", conn.Value, null);
                        if (result.IsValid)
                            version = new Version(result.Output as string);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to retrieve database version for '" + catalog + "'", ex);
            }

            return version ?? new Version();
        }

        /// <summary>
        /// Updates the application and schema version stored in the HV database without running upgrade scripts.
        /// </summary>
        /// <param name="catalog">The database catalog to update.</param>
        /// <param name="currentVersion">The current database version.</param>
        /// <param name="targetVersion">The version to record.</param>
        /// <returns>True if the operation succeeded, otherwise false.</returns>
        private static bool SoftUpdateHVDbVersion(string catalog, Version currentVersion, Version targetVersion)
        {
            //cannot soft update a database prior to the minimum version
            if (currentVersion < SelvaRaScripts.MinSoftUpgradeVersion)
            {
                Log.Error($"Cannot perform soft upgrade. Database version '{currentVersion}' " +
                    $"is less than soft upgrade version '{SelvaRaScripts.MinSoftUpgradeVersion}'.");
                return false;
            }
            else if (currentVersion >= targetVersion)
            {
                //nothing to do
                return true;
            }

            //perform soft update. Really we can skip updating the version number since it currently matches,
            //but we'll at least update schema and app version - it is the right thing to do!
            using (var conn = DbConnectionUtil.OpenNewConnection(catalog))
            {
                var versionString = StringFormat.Version(targetVersion);
                var updateSql = @"UPDATE [" + catalog + "].[dbo].[DbInfo] "
                              + @"SET [AppVersion] = '" + versionString + @"', [SchemaVersion] = '" + versionString + @"', [LastUpdated] = GETDATE() "
                              + @"WHERE DBInfo_ID = 1";
                var result = SqlServerService.ExecuteNonQuery(updateSql, conn.Value, null);
                return result.IsValid && result.Output > 0;
            }
        }

        /// <summary>
        /// Determines the current database size.
        /// </summary>
        /// <param name="megaBytes">The size in megabytes of the current DB.</param>
        /// <returns>True if the operation succeeded, otherwise false.</returns>
        public static bool GetDatabaseSize(DataSourceType dataSource, out string size, out double megaBytes)
        {
            SqlServerService svc = new SqlServerService();
            var catalog = DbConnectionUtil.GetCatalog(dataSource);
            using (var conn = DbConnectionUtil.OpenNewConnection(catalog))
            {
                double tempKilobytes;
                if (svc.GetDatabaseSize(catalog, out tempKilobytes, conn.Value))
                {
                    // The size comes back in kilobytes. Example: 2,097,152 KB is 2048 MB, which is
                    // shown as "2.0 GB" because it is at least 1000 MB.
                    megaBytes = tempKilobytes / 1024;
                    // The KB branch runs only for a negative size. Anything from 0 to 999 MB is
                    // shown in MB.
                    if (megaBytes < 0)
                        size = string.Format("{0:0.0##} KB", tempKilobytes);
                    else if (megaBytes < 1000)
                        size = string.Format("{0:0.0##} MB", megaBytes);
                    else
                        size = string.Format("{0:0.0##} GB", megaBytes / 1024);

                    return true;
                }
                else
                {
                    megaBytes = -1;
                    size = null;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the oldest record date in the database.
        /// </summary>
        /// <param name="recordDate">The value of the oldest record date.</param>
        /// <returns>True if the operation succeeded, otherwise false.</returns>
        public static bool GetOldestHvRecordDate(out DateTimeOffset? recordDate)
        {
            recordDate = null;
            using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false, autoDetectChangesEnabled: false))
            {
                try
                {
                    //oldest sample result time
                    var lastSampleTime = ctx.SampleResults.OrderBy(p => p.Timestamp).FirstOrDefault()?.Timestamp;
                    var lastDeviceAuditTime = ctx.DeviceAudits.OrderBy(p => p.TimeStamp).FirstOrDefault()?.TimeStamp;
                    // Installer audit entries are left out, so an install alone does not count as
                    // the oldest record.
                    var lastAppRunAuditTime = ctx.AppAudits.Where(p => p.AppTypeId != (int)AppType.SelvaRa || p.ActionId != (int)DsAuditEvent.ApplicationInstall).OrderBy(p => p.Timestamp).FirstOrDefault()?.Timestamp;
                    var lastErrorTime = ctx.DeviceErrorHistories.OrderBy(p => p.EventDate).FirstOrDefault()?.EventDate;

                    recordDate = lastSampleTime;
                    // The result is the earliest of four timestamps, and null values are skipped.
                    // The next non-null value replaces a null, and a null never replaces a value,
                    // because a comparison with null is false. If every table is empty, the result
                    // stays null and the method still returns true.
                    if (recordDate == null || lastDeviceAuditTime < recordDate) recordDate = lastDeviceAuditTime;
                    if (recordDate == null || lastAppRunAuditTime < recordDate) recordDate = lastAppRunAuditTime;
                    if (recordDate == null || lastErrorTime < recordDate) recordDate = lastErrorTime;

                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to retrieve database size", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Clears all data from the catalog for the supplied data source type
        /// </summary>
        /// <param name="dataSource">Type of data source (hvdsdb, archive, dageddb) to clear</param>
        /// <returns>True if success, otherwise false</returns>
        public static bool ClearDB(DataSourceType dataSource)
        {
            var cleanSecurityTable = true;
            var catalog = DbConnectionUtil.GetCatalog(dataSource);
            //First make sure we're not going to delete all data.
            if (dataSource == DataSourceType.HvdsDb) return false;
            var sqlClear = string.Empty;
            switch (dataSource)
            {
                case DataSourceType.Dpldb:
                    // The deletes run in order so that rows are gone before the rows they point
                    // at. StackSignature is set to null before Signature is deleted so the
                    // signature rows have no references left.
                    sqlClear = "USE [" + catalog + "];\n"
                        + "DELETE FROM [dpldb].[Vial];\n"
                        + "DELETE FROM [dpldb].[SystemResultItem];\n"
                        + "DELETE FROM [dpldb].[SystemResult];\n"
                        + "DELETE FROM [dpldb].[Audit];\n"
                        + "UPDATE [dpldb].[RunStackProtocol] SET StackSignature = NULL;\n"
                        + "DELETE FROM [dpldb].[Signature];\n"
                        + "DELETE FROM [dpldb].[SavedStackProtocol];\n"
                        + "DELETE FROM [dpldb].[RunVialResult];\n"
                        + "DELETE FROM [dpldb].[RunVial];\n"
                        + "DELETE FROM [dpldb].[RunProtocol];\n"
                        + "DELETE FROM [dpldb].[RunStackProtocol];\n"
                        + "DELETE FROM [dpldb].[Protocol];\n"
                        + "DELETE FROM [dpldb].[Method];\n"
                        + "DELETE FROM [dpldb].[DeviceErrorEvent];\n"
                        + "DELETE FROM [dpldb].[UserOldPasswords];\n"
                        + "DELETE FROM [dpldb].[User];\n";
                    break;
                case DataSourceType.HvdsArchiveDb:
                    cleanSecurityTable = false;
                    sqlClear = "USE [" + catalog + "];\n"
                        + "DELETE FROM [DatabaseConfig];\n"
                        + "DELETE FROM [DataGuardConfig];\n"
                        + "DELETE FROM [User];\n"
                        + "DELETE FROM [UserRolePermission];\n"
                        + "DELETE FROM [UserRole];\n"
                        + "DELETE FROM [SystemConfig];\n"
                        + "DELETE FROM [SampleResultReportItem];\n"
                        + "DELETE FROM [SampleResultReport];\n"
                        + "DELETE FROM [SampleResult];\n"
                        + "DELETE FROM [VialResultExt];\n"
                        + "DELETE FROM [VialResult];\n"
                        + "DELETE FROM [Signature];\n"
                        + "DELETE FROM [ProtocolResultSummaryItem];\n"
                        + "DELETE FROM [ProtocolResultSummary];\n"
                        + "DELETE FROM [ProtocolResultExt];\n"
                        + "DELETE FROM [ProtocolResult];\n"
                        + "DELETE FROM [AppError];\n"
                        + "DELETE FROM [AuditTrailReportItem];\n"
                        + "DELETE FROM [AuditTrailReport]\n"
                        + "DELETE FROM [AppAudit];\n"
                        + "DELETE FROM [DeviceErrorHistory];\n"
                        + "DELETE FROM [DeviceAudit];\n"
                        + "DELETE FROM [AnalyzerHistory];\n"
                        + "DELETE FROM [Location];\n"
                        + "DELETE FROM [Site];\n"
                        + "DELETE FROM [Region];\n"
                        + "DELETE FROM [Analyzer];\n"
                        + "DELETE FROM [CrcTableChecksum];\n";
                    break;
                default:
                    // Every data source other than Dp2Db and the archive database uses this list.
                    // The order deletes dependent tables before their parents.
                    sqlClear = "USE [" + catalog + "];\n"
                        + "DELETE FROM [AnalyzerHistory];\n"
                        + "DELETE FROM [Location];\n"
                        + "DELETE FROM [Site];\n"
                        + "DELETE FROM [Region];\n"
                        + "DELETE FROM [SampleResultReportItem];\n"
                        + "DELETE FROM [SampleResultReport];\n"
                        + "DELETE FROM [VialResultExt];\n"
                        + "DELETE FROM [SampleResult];\n"
                        + "DELETE FROM [VialResult];\n"
                        + "DELETE FROM [Signature];\n"
                        + "DELETE FROM [ProtocolResultSummaryItem];\n"
                        + "DELETE FROM [ProtocolResultSummary];\n"
                        + "DELETE FROM [ProtocolResultExt];\n"
                        + "DELETE FROM [ProtocolResult];\n"
                        + "DELETE FROM [UserRolePermission];\n"
                        + "DELETE FROM [UserPasswordHistory];\n"
                        + "DELETE FROM [UserAppSetting];\n"
                        + "DELETE FROM [UserAccessLevelItem];\n"
                        + "DELETE FROM [User];\n"
                        + "DELETE FROM [DeviceErrorHistory];\n"
                        + "DELETE FROM [AuditTrailReportItem];\n"
                        + "DELETE FROM [AuditTrailReport]\n"
                        + "DELETE FROM [DeviceAudit];\n"
                        + "DELETE FROM [AppError];\n"
                        + "DELETE FROM [AppAudit];\n"
                        + "DELETE FROM [ProtocolVialSet];\n"
                        + "DELETE FROM [Analyzer];\n"
                        + "DELETE FROM [CrcTableChecksum];\n";
                    break;
            }

            var success = false;
            if (!string.IsNullOrEmpty(sqlClear))
            {
                using (var conn = DbConnectionUtil.OpenNewConnection(catalog))
                {
                    success = SqlServerService.ExecuteNonQuery(sqlClear, conn.Value, null).IsValid;
                    // This second pass deletes from every table in the catalog, not only the
                    // tables listed above. The archive database is the one source that skips it
                    // and keeps its other tables.
                    if (cleanSecurityTable)
                    {
                        // The '?' placeholder is replaced by each table name in turn, so one
                        // command runs once per table.
                        SqlServerService.ExecuteNonQueryProcedure("sp_msforeachtable", conn.Value, null,
                            new SqlParameter("@command1", "USE [" + catalog + "]; SET QUOTED_IDENTIFIER ON; DELETE FROM ?"));
                    }

                    // The clear time is recorded even when the delete batch failed, so ShrinkDB
                    // still waits out the minimum delay after any clear attempt.
                    _dbClearTimestamp[dataSource] = DateTime.Now;
                }
            }

            return success;
        }

        /// <summary>
        /// Performs a database shrink operation
        /// </summary>
        /// <param name="dataSource">Type of data source (hvdsdb, archive. dageddb) to shrink</param>
        /// <returns>True if success, otherwise false</returns>
        public static bool ShrinkDB(DataSourceType dataSource)
        {
            var catalog = DbConnectionUtil.GetCatalog(dataSource);
            //First make sure we're not going to shrink all data.
            if (dataSource == DataSourceType.HvdsDb) return false;

            DateTime clearedTime;
            if (!_dbClearTimestamp.TryGetValue(dataSource, out clearedTime)) clearedTime = DateTime.MinValue;
            // Milliseconds since this data source was last cleared, floored at zero so a clock
            // moved backwards cannot give a negative wait. With no recorded clear the start is
            // DateTime.MinValue, so the span is far past the 10000 ms minimum and no sleep
            // happens. Example: cleared 3,500 ms ago gives a sleep of 6,500 ms.
            var duration = Math.Max(0, (int)(DateTime.Now - clearedTime).TotalMilliseconds);
            // The wait is counted from the last ClearDB call for the same data source, in this
            // process only, because the timestamps live in a static dictionary that starts empty.
            if (duration < MinDurationBeforeShrinkMs)
                Thread.Sleep(MinDurationBeforeShrinkMs - duration);

            using (var conn = DbConnectionUtil.OpenNewConnection(catalog))
            {
                // Database id 0 means the database of the current connection, so the shrink
                // applies to the catalog the connection was opened on.
                var result = SqlServerService.ExecuteNonQuery("DBCC SHRINKDATABASE (0);", conn.Value, null);
                return result.IsValid;
            }
        }

        /// <summary>
        /// Returns TRUE if records exist in the specified data source.
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        public static bool DbContainsData(DataSourceType dataSource, bool ignoreInstallAudits = false)
        {
            var found = false;
            using (var ctx = DataServiceUtil.CreateHvContext(dataSource, proxyCreationEnabled: false, autoDetectChangesEnabled: false))
            {
                found = DbContainsData(ctx, ignoreInstallAudits);
            }

            return found;
        }

        /// <summary>
        /// Returns TRUE if records exist in the specified database context.
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        internal static bool DbContainsData(HVDSContext ctx, bool ignoreInstallAudits = false)
        {
            // One user is treated as empty, since the database is expected to hold one user.
            // Example: two users count as data.
            return ctx.Analyzers.Any() || ctx.VialResults.Any() || ctx.ProtocolResults.Any() || ctx.DeviceAudits.Any() || ctx.DeviceErrorHistories.Any()
                || (ignoreInstallAudits ? ctx.AppAudits.Where(p => p.AppTypeId != (int)AppType.SelvaRa || (p.AppTypeId == (int)AppType.SelvaRa && p.ActionId != (int)DsAuditEvent.ApplicationInstall)).Any() : ctx.AppAudits.Any()) || ctx.AppErrors.Any()
                || ctx.Users.Count() > 1;
        }
    }
    #endregion
}
