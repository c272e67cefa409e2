/*
 * Moves records older than a cutoff date out of the hvdsdb catalog into the hvdsdb_archive
 * catalog, then writes the archive catalog to a backup file. ArchiveData takes the data-processing
 * lock for manual runs, backs up hvdsdb, and then calls ArchiveResults. ArchiveResults runs the
 * per-table copy-and-delete helpers in a fixed order inside one transaction on a single context,
 * and switches that connection's current database between the two catalogs as it goes. The helpers
 * share _progress and _token; each reports into its own sub-progress. After a manual run, the
 * archive catalog is emptied and shrunk and the lock is released.
 */
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Validation;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Sql;
using SelvaRa.Services.Validation;
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Archiving service bound to the HvdsDb data source; all copying and deleting goes through one
    /// connection whose current database is switched between HvdsCatalog and ArchiveCatalog.
    /// </summary>
    public class ArchiveDataService : DataServiceBase
    {
        /// <summary>
        /// Null when the parameterless constructor is used; every report goes through ?. so
        /// progress is optional throughout.
        /// </summary>
        private IAggregateProgress<ProgressData> _progress;
        /// <summary>
        /// Left as default(CancellationToken) by the parameterless constructor; that token is never
        /// canceled, so cancellation checks then never fire.
        /// </summary>
        private CancellationToken _token;
        /// <summary>
        /// Used both in three-part names such as [hvdsdb]..[Table] inside the generated SQL and as
        /// the ChangeDatabase target before unqualified statements.
        /// </summary>
        private const string HvdsCatalog = "hvdsdb";
        /// <summary>
        /// Destination of every CopyTable call; SetArchiveDBInfo and the security-table update also
        /// switch to it.
        /// </summary>
        private const string ArchiveCatalog = "hvdsdb_archive";

        /// <summary>
        /// Builds a service with no step progress and a never-canceled token, so the lock wait in
        /// ArchiveData loops until the lock is granted.
        /// </summary>
        public ArchiveDataService() : base(DataSourceType.HvdsDb)
        {

        }

        /// <summary>
        /// Stores the aggregate progress sink used by every step and the token checked between
        /// steps and while waiting for the lock.
        /// </summary>
        public ArchiveDataService(IAggregateProgress<ProgressData> progress, CancellationToken token) : base(DataSourceType.HvdsDb)
        {
            _progress = progress;
            _token = token;
        }


        #region Current Archive Methods

        /// <summary>
        /// Drives a full archive run and returns an ArchiveResult that is successful only when
        /// ArchiveResults reported success. The progress parameter carries only the lock-wait
        /// message and a follow-up report; step-by-step progress goes to _progress. Exceptions are
        /// logged, not rethrown, and the last ArchiveResult built is returned.
        /// </summary>
        public ArchiveResult ArchiveData(DateTime archiveDate, string archiveFolder, string archiveBackupFolder, User signer, bool isAuto = false, IProgress<ProgressData> progress = null)
        {
            // Step budget for _progress: the hvdsdb backup is step 0, ArchiveResults reports steps
            // 1 through 11 (initialise, nine table passes, archive backup), cleanup reports 11
            // again, and the final report is 12.
            var totalSteps = 12;

            // Becomes true only on the manual path once the lock is granted; it alone decides
            // whether cleanup and lock release run in the finally block.
            var lockActuired = false;
            BackupResult backupResult = null;
            // Starting value so that an exception before the backup completes still returns a
            // result that is neither successful nor canceled.
            ArchiveResult archiveResults = new ArchiveResult(false, false);

            try
            {
                // Automatic runs skip the lock here, and because lockActuired then stays false,
                // the finally block neither clears and shrinks the archive catalog nor releases
                // any lock.
                if (!isAuto)
                {
                    progress?.Report(new ProgressData(null, null, DsResources.Progress_WaitingForDataLock, null, true));
                    // Polls SetDataProcessLock with no delay between attempts until it returns
                    // true or the token is canceled.
                    do
                    {
                        lockActuired = DataProcessingService.SetDataProcessLock(DataProcessingType.Archive);
                    } while (!lockActuired && !_token.IsCancellationRequested);
                }

                // If cancellation arrived while waiting for the lock, the backup is skipped and
                // backupResult stays null.
                if (!_token.IsCancellationRequested)
                {
                    _progress?.Report(new ProgressData(0, null, DsResources.Progress_CreatingHvdsBackup, totalSteps));

                    // The main catalog is backed up before anything is copied or deleted, and
                    // archiving proceeds only if this backup succeeded.
                    backupResult = DseDatabaseService.BackupHvdsDB(DatabaseBackupReason.Archive, archiveBackupFolder, signer, true);
                    // Records activity for the archive process; ArchiveResults does the same
                    // before every step through CanContinue.
                    DataProcessingService.UpdateProcessActivity(DataProcessingType.Archive);
                }

                // Canceled is read from the token at this point. A token cannot be un-canceled, so
                // if the backup was skipped, Canceled is already true here; that keeps
                // backupResult non-null whenever the next branch is entered.
                archiveResults = new ArchiveResult(false, _token.IsCancellationRequested, backupResult);

                if (!archiveResults.Canceled)
                {
                    if (backupResult.Success)
                    {
                        progress?.Report(new ProgressData(null, null, null, null, true));
                        archiveResults = ArchiveResults(archiveDate, archiveFolder, backupResult);
                        // A successful result with a null file path means ArchiveResults found the
                        // archive catalog empty after copying. In that case the last-archive time,
                        // audit entry and data-updated event are all skipped.
                        if (archiveResults.Success && archiveResults.TargetArchiveFilePath != null)
                        {
                            ConfigDataService.UpdateLastArchiveTime();
                            var auditEvent = isAuto ? DsAuditEvent.DatabaseAutoArchive : DsAuditEvent.DatabaseArchive;
                            // Audit text is the formatted cutoff date, a line break, and the path
                            // of the archive backup file.
                            var auditMessage = string.Format(DsResources.Audit_DataPriorTo, DateFormatter.ToDate(archiveDate)) + Environment.NewLine + archiveResults.TargetArchiveFilePath;
                            DsAuditTrail.Add(auditEvent, signer, auditMessage);
                            EventBus.OnDataUpdated();
                        }
                    }
                    else
                    {
                        // Here archiveResults is still the value built after the backup: not
                        // successful, not canceled, carrying the failed BackupResult.
                        Log.Error("Failed to backup hvdsdb prior to archive");
                    }
                }

                // True either when cancellation stopped the run before archiving or when
                // ArchiveResults returned a canceled result.
                if (archiveResults.Canceled)
                {
                    DsAuditTrail.Add(DsAuditEvent.DatabaseArchiveAborted);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed; the caller receives whichever ArchiveResult was
                // assigned last.
                Log.Error("Exception in ArchiveData", ex);
            }
            finally
            {
                // Cleanup is reported as the second-to-last step, after the archive backup that
                // ArchiveResults reported as step 11.
                _progress?.Report(new ProgressData(totalSteps - 1, "Cleaning up archive files...", null, null, false));
                if (lockActuired)
                {
                    try
                    {
                        // The sub-progress runs on a 0 to 10000 scale so the timer below can
                        // report elapsed milliseconds directly.
                        var subProgress = _progress?.StartSubProgress();
                        subProgress?.Report(new ProgressData(0, null, null, 10000));

                        // Empties the archive catalog, whose contents are already in the backup
                        // file when archiving succeeded. This runs even after cancellation; only
                        // the shrink is skipped.
                        DseDatabaseService.ClearDB(DataSourceType.HvdsArchiveDb);
                        if (!_token.IsCancellationRequested)
                        {
                            var startTime = DateTime.Now;                            

                            // A Timer built with only a callback has an infinite due time and does
                            // not fire until Change is called.
                            var timer = new Timer(state =>
                            {
                                // Shows elapsed time, not real shrink progress: after 2.5 s it
                                // reports 2500 of 10000 (a quarter), and after 10 s it stays full
                                // however long the shrink takes.
                                subProgress?.Report(new ProgressData(Math.Min(10000, (DateTime.Now - startTime).TotalMilliseconds)));
                            });

                            // Starts ticks at 200 ms intervals on thread-pool threads while
                            // ShrinkDB blocks this thread.
                            timer.Change(200, 200);

                            DseDatabaseService.ShrinkDB(DataSourceType.HvdsArchiveDb);

                            // Stops further ticks once the shrink returns.
                            timer.Change(Timeout.Infinite, Timeout.Infinite);
                        }
                    }
                    finally
                    {
                        // The lock is released in an inner finally so that a failure in ClearDB or
                        // ShrinkDB still frees it.
                        if (!isAuto)
                        {
                            DataProcessingService.SetDataProcessLock(DataProcessingType.Archive, false);
                        }
                    }
                }             
            }

            // Final report marks all steps done whether the run succeeded, failed or was canceled.
            _progress?.Report(new ProgressData(totalSteps));

            return archiveResults;
        }

        /// <summary>
        /// Opens its own context, so it needs no instance state. Any is evaluated table by table
        /// and || stops at the first table holding a row dated before archiveDate, so it returns
        /// true as soon as one is found.
        /// </summary>
        public static bool HasDataToArchive(DateTime archiveDate)
        {
            using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
            {
                return context.SampleResults.Any(p => p.Timestamp < archiveDate) ||
                       context.VialResults.Any(p => p.StartedDate < archiveDate) ||
                       context.ProtocolResults.Any(p => p.StartedDate < archiveDate) ||
                       context.AppErrors.Any(p => p.Timestamp < archiveDate) ||
                       context.DeviceErrorHistories.Any(p => p.EventDate < archiveDate) ||
                       context.AppAudits.Any(p => p.Timestamp < archiveDate) ||
                       context.DeviceAudits.Any(p => p.TimeStamp < archiveDate);
            }
        }

        /// <summary>
        /// Performs the copy-and-delete passes for one cutoff date. It returns success with the
        /// archive file path, a canceled result, or the initial failed result carrying the hvdsdb
        /// backup. All exceptions are logged here rather than thrown.
        /// </summary>
        private ArchiveResult ArchiveResults(DateTime archiveDate, string archiveFolder, BackupResult backupResult)
        {
            var archiveResult = new ArchiveResult(false, false, backupResult);

            try
            {
                // Numbering starts at 1 to continue the top-level sequence, where the hvdsdb
                // backup was step 0.
                var step = 1;
                _progress?.Report(new ProgressData(step++, DsResources.Progress_InitializingArchive));

                // The archive catalog is emptied before copying so no rows from an earlier run
                // remain. Its result seeds success, so if clearing fails every CanContinue returns
                // false and no pass runs.
                var success = DseDatabaseService.ClearDB(DataSourceType.HvdsArchiveDb);                

                // Gate checked before each pass. It throws OperationCanceledException only while
                // success is still true; after a pass has failed, cancellation no longer converts
                // to a canceled result, and the remaining passes are simply skipped.
                bool CanContinue()
                {
                    if (success && _token.IsCancellationRequested)
                    {
                        throw new OperationCanceledException();
                    }

                    DataProcessingService.UpdateProcessActivity(DataProcessingType.Archive);
                    return success;
                }

                /// Run Queries 
                using (var entity = CreateContext())
                {
                    // These counts only size the command timeout below; the helpers recount with
                    // their own SQL filters.
                    var sampleResultCount = entity.SampleResults.Count(p => p.Timestamp < archiveDate);
                    var vialResultCount = entity.VialResults.Count(p => p.StartedDate < archiveDate);
                    var protocolResultCount = entity.ProtocolResults.Count(p => p.StartedDate < archiveDate);
                    var appErrorCount = entity.AppErrors.Count(p => p.Timestamp < archiveDate);
                    var deviceErrorCount = entity.DeviceErrorHistories.Count(p => p.EventDate < archiveDate);
                    var appAuditTrailCount = entity.AppAudits.Count(p => p.Timestamp < archiveDate);
                    var deviceAuditTrailCount = entity.DeviceAudits.Count(p => p.TimeStamp < archiveDate);
                    // Timeout in seconds is one per thousand rows to be archived, but never below
                    // 30. For example, 45,000 rows give 45 s, while 12,000 rows give 12, which is
                    // raised to 30.
                    entity.Database.CommandTimeout = Math.Max(30, (int)((sampleResultCount + vialResultCount + protocolResultCount + appErrorCount + deviceErrorCount + appAuditTrailCount + deviceAuditTrailCount) / 1000f));


                    // Every copy and delete in the passes below runs on this connection inside
                    // this transaction, so a rollback undoes the work of all passes together.
                    using (var tran = entity.Database.BeginTransaction())
                    {
                        try
                        {
                            // Reference tables are copied first, before any rows that may point at
                            // them.
                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingAnalyzers));

                                success = ArchiveAnalyzers(entity);
                            }

                            // Sample result reports go before protocols and vials. Their ID query
                            // joins through SampleResult, VialResult and ProtocolResult in hvdsdb,
                            // so those rows must still exist; the later passes delete them.
                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingSamplesReports));

                                success = ArchiveSampleResultsReports(entity, archiveDate);
                            }

                            // Protocol-linked vials and samples are archived inside this pass; the
                            // vial pass that follows only takes vials with no protocol.
                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingProtocols));

                                success = ArchiveProtocolResults(entity, archiveDate);
                            }

                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingVials));

                                success = ArchiveVialResults(entity, archiveDate);
                            }

                            // Audit trail reports go before the app and device audit passes for
                            // the same reason as the sample reports: their ID query joins to audit
                            // rows that those passes delete.
                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingSamplesReports));

                                success = ArchiveAuditTrailReports(entity, archiveDate);
                            }

                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingAppAudits));

                                success = ArchiveAppAudits(entity, archiveDate);
                            }

                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingDeviceAudits));

                                success = ArchiveDeviceAudits(entity, archiveDate);
                            }

                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingAppErrors));

                                success = ArchiveAppErrors(entity, archiveDate);
                            }

                            if (CanContinue())
                            {
                                _progress?.Report(new ProgressData(step++, DsResources.Progress_ArchivingDeviceErrors));

                                success = ArchiveDeviceErrors(entity, archiveDate);
                            }

                            // Marks the archive catalog as an archive and stamps its version
                            // details.
                            if (CanContinue())
                            {
                                success = SetArchiveDBInfo(entity);
                            }

                            if (CanContinue())
                            {
                                // The same key set is applied to the archive catalog first and
                                // then to hvdsdb, which leaves the connection on hvdsdb
                                // afterwards.
                                var writableTables = TableMapping.TableKeys.Keys;

                                entity.Database.Connection.ChangeDatabase(ArchiveCatalog);
                                entity.UpdateSecurityTable(writableTables);
                                entity.Database.Connection.ChangeDatabase(HvdsCatalog);
                                entity.UpdateSecurityTable(writableTables);
                            }

                            if (CanContinue())
                            {
                                DataProcessingService.UpdateProcessActivity(DataProcessingType.Archive);

                                BackupResult archiveDBBackupResult = null;
                                // The data check runs against the archive catalog, so it asks
                                // whether any pass actually copied rows.
                                entity.Database.Connection.ChangeDatabase(ArchiveCatalog);
                                if (DseDatabaseService.DbContainsData(entity, false))
                                {
                                    var configuration = entity.DatabaseConfigs.SingleOrDefault() ?? ConfigDataService.GetDefaultDatabaseConfig();
                                    // LastArchiveDate is taken from the database server's clock,
                                    // not the local machine's.
                                    configuration.LastArchiveDate = DataServiceUtil.FetchServerTimestamp(entity);

                                    entity.Database.Connection.ChangeDatabase(HvdsCatalog);
                                    // The CRC monitor reset on hvdsdb happens before Commit, so it
                                    // is part of the same transaction as the deletes.
                                    CrcMonitor.ResetCrcMonitorTable(entity, CrcMonitor.MonitorResetAction.RestartCurrent);

                                    // Committed before the archive backup, so the backup file sees
                                    // all copied rows; the backup itself runs outside the
                                    // transaction.
                                    tran.Commit();

                                    _progress?.Report(new ProgressData(step++, null, DsResources.Progress_CreatingArchiveBackup, null, false));

                                    archiveDBBackupResult = DseDatabaseService.BackupHvdsArchiveDB(archiveFolder);
                                    success = archiveDBBackupResult.Success;

                                    EventBus.OnDatabaseMaintenanceHistoryUpdated();
                                }
                                else
                                {
                                    // No archive file is made, and success keeps its earlier
                                    // value. A true value therefore yields a successful result
                                    // with a null path, which ArchiveData treats as nothing
                                    // archived.
                                    Log.Warn("No data to archive.");
                                }

                                if (success)
                                {
                                    // Replaces the initial failed result only on success; a failed
                                    // archive backup leaves the initial result in place.
                                    archiveResult = new ArchiveResult(success, false, backupResult, archiveDBBackupResult?.TargetFilePath);
                                }
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // Reached when CanContinue sees cancellation while every pass so far
                            // has succeeded.
                            Log.Error("Archive canceled by the user.");
                            success = false;
                            // Canceled results keep the hvdsdb backup result but carry no archive
                            // file path.
                            archiveResult = new ArchiveResult(false, true, backupResult, null);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error during archive", ex);
                            success = false;
                        }
                        finally
                        {
                            // Any failed pass, cancellation or exception rolls back the copies
                            // into the archive catalog and the deletes from hvdsdb together.
                            if (!success)
                            {
                                tran.Rollback();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures outside the transaction block, such as creating the context, the
                // counting queries or BeginTransaction.
                Log.Error("Exception in ArchiveResults()", ex);
            }

            return archiveResult;
        }

        /// <summary>
        /// Copies protocol results and their child rows to the archive catalog and, when
        /// deleteRecords is true, deletes them from hvdsdb. A caller-supplied protocolWhere
        /// replaces the default cutoff filter. showProgres false suppresses the sub-progress, which
        /// the report pass uses when it calls this method.
        /// </summary>
        private bool ArchiveProtocolResults(DbContext ctx, DateTime archiveDate, string protocolWhere = null, bool showProgres = true, bool deleteRecords = true)
        {
            var timer = (LogTimer)null;
            var success = true;
            var sourceCatalog = HvdsCatalog;
            var subProgress = showProgres ? _progress?.StartSubProgress() : null;

            // One more sub-step is budgeted when the delete batch will run.
            subProgress?.Report(new ProgressData(0, null, null, deleteRecords ? 8 : 7));

            try
            {
                // The cutoff is written into SQL as year, month and day text with no separators.
                // The server reads it as a date, and the time of day is dropped.
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                protocolWhere = protocolWhere ?? $"WHERE [StartedDate] < '{archiveDateValue}'";
                // Every child filter selects by ProtocolResultId from the source ProtocolResult
                // rows matching protocolWhere. They only match while those parent rows exist,
                // which is why ProtocolResult is deleted last.
                var extWhere = $"WHERE [ProtocolResultId] IN (SELECT [ProtocolResultId] FROM [{sourceCatalog}]..[ProtocolResult] {protocolWhere})";
                var sumWhere = $"WHERE [ProtocolResultId] IN (SELECT [ProtocolResultId] FROM [{sourceCatalog}]..[ProtocolResult] {protocolWhere})";
                // Summary items are reached two ways, through their summary and directly by
                // ProtocolResultId. Both filters are used for copying and for deleting.
                var sumItemWhere = $"WHERE [ProtocolResultSummaryId] IN (SELECT [ProtocolResultSummaryId] FROM [{sourceCatalog}]..[ProtocolResultSummary] {sumWhere})";
                var sumItemWhere2 = $"WHERE [ProtocolResultId] IN (SELECT [ProtocolResultId] FROM [{sourceCatalog}]..[ProtocolResult] {protocolWhere})";
                var protoVialWhere = $"WHERE [ProtocolResultId] IN (SELECT [ProtocolResultId] FROM [{sourceCatalog}]..[ProtocolResult] {protocolWhere})";
                var signatureWhere = $"WHERE [ProtocolResultId] IN (SELECT [ProtocolResultId] FROM [{sourceCatalog}]..[ProtocolResult] {protocolWhere})";
                var vialWhere = $"WHERE [ProtocolResultId] IN (SELECT [ProtocolResultId] FROM [{sourceCatalog}]..[ProtocolResult] {protocolWhere})";

                // Used only for the log timer message.
                var recordCount = DseDatabaseService.Count<ProtocolResult>(ctx, sourceCatalog, protocolWhere);
                timer = new LogTimer($"Archiving {recordCount} protocol results.");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyProtocolResults, 8, false));
                // The && chain stops at the first failed copy, and every later copy is skipped.
                success = success && DseDatabaseService.CopyTable<ProtocolResult>(ctx, sourceCatalog, ArchiveCatalog, protocolWhere, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<ProtocolResultExt>(ctx, sourceCatalog, ArchiveCatalog, extWhere, false);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<ProtocolResultSummary>(ctx, sourceCatalog, ArchiveCatalog, sumWhere, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<ProtocolResultSummaryItem>(ctx, sourceCatalog, ArchiveCatalog, sumItemWhere, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<ProtocolResultSummaryItem>(ctx, sourceCatalog, ArchiveCatalog, sumItemWhere2, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<ProtocolVialSet>(ctx, sourceCatalog, ArchiveCatalog, protoVialWhere, true);
                subProgress?.Report(new ProgressData(step++));
                // An empty filter copies every Image row on each run, whatever the cutoff.
                success = success && DseDatabaseService.CopyTable<Image>(ctx, sourceCatalog, ArchiveCatalog, "", true);
                success = success && DseDatabaseService.CopyTable<Signature>(ctx, sourceCatalog, ArchiveCatalog, signatureWhere, true);
                // Vials of these protocols, with their samples, are copied through the vial pass
                // using vialWhere. deleteRecords is passed on, so in copy-only mode the vials stay
                // in hvdsdb too.
                success = success && ArchiveVialResults(ctx, archiveDate, vialWhere, false, deleteRecords);

                if (success && deleteRecords)
                {
                    // Children are deleted before parents, and ProtocolResult comes last, because
                    // the other filters select through it.
                    var sb = new StringBuilder();
                    sb.AppendLine($"DELETE FROM [Signature] {signatureWhere};\n");
                    sb.AppendLine($"DELETE FROM [ProtocolVialSet] {protoVialWhere};\n");
                    sb.AppendLine($"DELETE FROM [ProtocolResultSummaryItem] {sumItemWhere2};\n");
                    sb.AppendLine($"DELETE FROM [ProtocolResultSummaryItem] {sumItemWhere};\n");
                    sb.AppendLine($"DELETE FROM [ProtocolResultSummary] {sumWhere};\n");
                    sb.AppendLine($"DELETE FROM [ProtocolResultExt] {extWhere};\n");
                    sb.AppendLine($"DELETE FROM [ProtocolResult] {protocolWhere};\n");

                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    // The delete statements use unqualified table names, so the current database
                    // must be hvdsdb; earlier steps may have left it elsewhere.
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    // ExecuteSqlCommand returns the affected row count; only a negative return
                    // marks the batch as failed.
                    success &= ctx.Database.ExecuteSqlCommand(sb.ToString()) >= 0;
                }

                timer.Stop("Finished archiving protocol results");

                if (!success)
                {
                    Log.Error("Error during archive protocol results");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in Archive Protocols", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                // Completes the sub-progress on every exit: success, failure or exception.
                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Copies vial results, their extension rows and their sample results, and deletes them
        /// from hvdsdb when deleteRecords is true. With a vialWhere it handles the vials picked by
        /// the caller; without one it handles standalone vials older than the cutoff.
        /// </summary>
        private bool ArchiveVialResults(DbContext ctx, DateTime archiveDate, string vialWhere = null, bool showProgres = true, bool deleteRecords = true)
        {
            var timer = (LogTimer)null;
            var success = true;
            var sourceCatalog = HvdsCatalog;
            var subProgress = showProgres ? _progress?.StartSubProgress() : null;

            subProgress?.Report(new ProgressData(0, null, null, deleteRecords ? 4 : 3));

            try
            {
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

                // A caller's filter is run once into a temp table of IDs. Every later copy and
                // delete then uses that fixed list instead of re-evaluating the caller's filter,
                // which can reference other tables or other temp tables.
                if (vialWhere != null)
                {
                    // SELECT INTO creates #VialIdsForArchive on this connection's session. The
                    // finally block drops it, so the next call, for example from a later pass, can
                    // create it again without a name clash.
                    var cacheVialIdQuery = $"SELECT [VialResultId] INTO #VialIdsForArchive FROM [{sourceCatalog}]..[VialResult] {vialWhere} ORDER BY [VialResultId]";
                    ctx.Database.ExecuteSqlCommand(cacheVialIdQuery);
                    vialWhere = $" WHERE [VialResultId] IN (SELECT [VialResultId] FROM #VialIdsForArchive) ";
                }
                else
                {
                    // The default mode takes only vials without a protocol whose CompleteDate is
                    // before the cutoff; protocol-linked vials are archived by
                    // ArchiveProtocolResults.
                    vialWhere = $" WHERE [ProtocolResultId] IS NULL AND [CompleteDate] < '{archiveDateValue}' ";
                }

                // Extension and sample rows are selected through the VialResult rows matching
                // vialWhere, so these filters only work while those vials still exist.
                var extWhere = $" WHERE [VialResultId] IN (SELECT [VialResultId] FROM [{sourceCatalog}]..[VialResult] {vialWhere})";
                var sampleWhere = $" WHERE [VialResultId] IN (SELECT [VialResultId] FROM [{sourceCatalog}]..[VialResult] {vialWhere})";

                // Both counts are used only in the log timer message.
                var vialCount = DseDatabaseService.Count<VialResult>(ctx, sourceCatalog, vialWhere);
                var sampleCount = DseDatabaseService.Count<SampleResult>(ctx, sourceCatalog, sampleWhere);
                timer = new LogTimer($"Archiving {vialCount} vials results and {sampleCount} sample results.");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyVialResults, 4, false));
                success = success && DseDatabaseService.CopyTable<VialResult>(ctx, sourceCatalog, ArchiveCatalog, vialWhere, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<VialResultExt>(ctx, sourceCatalog, ArchiveCatalog, extWhere, false);
                subProgress?.Report(new ProgressData(step++, DsResources.Archive_CopySampleResults));
                success = success && DseDatabaseService.CopyTable<SampleResult>(ctx, sourceCatalog, ArchiveCatalog, sampleWhere, true);

                // Samples and extension rows are deleted before VialResult because their filters
                // select through it.
                if (success && deleteRecords)
                {
                    var sb = new StringBuilder();
                    sb.AppendLine($"DELETE FROM [SampleResult] {sampleWhere};");
                    sb.AppendLine($"DELETE FROM [VialResultExt] {extWhere};");
                    sb.AppendLine($"DELETE FROM [VialResult] {vialWhere};");

                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    success &= ctx.Database.ExecuteSqlCommand(sb.ToString()) >= 0;
                }

                timer.Stop("Finished archiving vial results");

                if (!success)
                {
                    Log.Error("Error during archive vial results");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in Archive Protocols", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                // Runs even when no temp table was made, in the default mode or after an early
                // failure. The OBJECT_ID check makes the drop a no-op then, and any error is
                // logged rather than thrown.
                try
                {
                    var dropTableSql = "IF OBJECT_ID(N'tempdb..#VialIdsForArchive') IS NOT NULL DROP TABLE #VialIdsForArchive";
                    ctx.Database.ExecuteSqlCommand(dropTableSql);
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to drop temp table 'VialIdsForArchive'", ex);
                }

                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Copies the complete Analyzer, Region, Site, Location and AnalyzerHistory tables with no
        /// filter and deletes nothing, so these rows stay in hvdsdb. Returns false on the first
        /// failed copy or on an exception.
        /// </summary>
        private bool ArchiveAnalyzers(DbContext ctx)
        {
            var success = true;
            var subProgress = _progress?.StartSubProgress();

            subProgress?.Report(new ProgressData(0, null, null, 5));

            try
            {
                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyAnalyzerHistory, 5, false));
                success = success && DseDatabaseService.CopyTable<Analyzer>(ctx, HvdsCatalog, ArchiveCatalog, "", true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<Region>(ctx, HvdsCatalog, ArchiveCatalog, "", true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<Site>(ctx, HvdsCatalog, ArchiveCatalog, "", true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<Location>(ctx, HvdsCatalog, ArchiveCatalog, "", true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<AnalyzerHistory>(ctx, HvdsCatalog, ArchiveCatalog, "", true);
            }
            catch (Exception ex)
            {
                Log.Error("Exception in Archive Analyzers", ex);
                return false;
            }
            finally
            {
                subProgress?.Report(ProgressData.ProgressComplete);
            }

            return success;
        }

        /// <summary>
        /// Copies app audit rows to the archive catalog and optionally deletes them. A
        /// caller-supplied filter replaces the Timestamp cutoff, and the audit trail report pass
        /// uses that in copy-only mode.
        /// </summary>
        private bool ArchiveAppAudits(DbContext ctx, DateTime archiveDate, string appAuditWhere = null, bool showProgres = true, bool deleteRecords = true)
        {
            var timer = (LogTimer)null;
            var success = true;
            var subProgress = showProgres ? _progress?.StartSubProgress() : null;

            subProgress?.Report(new ProgressData(0, null, null, 2));

            try
            {
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                // The default filter uses the same yyyyMMdd cutoff text as the other passes.
                appAuditWhere = appAuditWhere ?? $"WHERE [Timestamp] < '{archiveDateValue}'";

                var recordCount = DseDatabaseService.Count<AppAudit>(ctx, HvdsCatalog, appAuditWhere);
                timer = new LogTimer($"Archiving {recordCount} app audits");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyAppAuditTrail, 2, false));
                success = success && DseDatabaseService.CopyTable<AppAudit>(ctx, HvdsCatalog, ArchiveCatalog, appAuditWhere, true);

                if (success && deleteRecords)
                {
                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    // A single statement deletes exactly the rows the filter selected for copying;
                    // it runs only if the copy succeeded.
                    var rowsAffected = ctx.Database.ExecuteSqlCommand($"DELETE FROM [AppAudit] {appAuditWhere}");
                    success &= rowsAffected >= 0;
                }

                timer.Stop("Finished archiving app audits");

                if (!success)
                {
                    Log.Error("Error during archive app audits");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in ArchiveAppAudits", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Moves app errors with a Timestamp before the cutoff. Unlike the audit passes, it has no
        /// filter override and no copy-only mode, so it always deletes after a successful copy.
        /// </summary>
        private bool ArchiveAppErrors(DbContext ctx, DateTime archiveDate)
        {
            var timer = (LogTimer)null;
            var success = true;
            var subProgress = _progress?.StartSubProgress();

            subProgress?.Report(new ProgressData(0, null, null, 2));

            try
            {
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                var appErrorWhere = $"WHERE [Timestamp] < '{archiveDateValue}'";

                var recordCount = DseDatabaseService.Count<AppError>(ctx, HvdsCatalog, appErrorWhere);
                timer = new LogTimer($"Archiving {recordCount} app errors");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyAppErrors, 2, false));
                success = success && DseDatabaseService.CopyTable<AppError>(ctx, HvdsCatalog, ArchiveCatalog, appErrorWhere, true);

                if (success)
                {
                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    var rowsAffected = ctx.Database.ExecuteSqlCommand($"DELETE FROM [AppError] {appErrorWhere}");
                    success &= rowsAffected >= 0;
                }

                timer.Stop("Finished archiving app errors");

                if (!success)
                {
                    Log.Error("Error during archive app errors");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in ArchiveAppErrors()", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Same pattern as ArchiveAppAudits but for DeviceAudit rows, including the caller-filter
        /// and copy-only mode used by the audit trail report pass.
        /// </summary>
        private bool ArchiveDeviceAudits(DbContext ctx, DateTime archiveDate, string deviceAuditWhere = null, bool showProgres = true, bool deleteRecords = true)
        {
            var timer = (LogTimer)null;
            var success = true;
            var subProgress = showProgres ? _progress?.StartSubProgress() : null;

            subProgress?.Report(new ProgressData(0, null, null, 2));

            try
            {
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                deviceAuditWhere = deviceAuditWhere ?? $"WHERE [Timestamp] < '{archiveDateValue}'";

                var recordCount = DseDatabaseService.Count<DeviceAudit>(ctx, HvdsCatalog, deviceAuditWhere);
                timer = new LogTimer($"Archiving {recordCount} device audits");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyDeviceAuditTrail, 2, false));
                success = success && DseDatabaseService.CopyTable<DeviceAudit>(ctx, HvdsCatalog, ArchiveCatalog, deviceAuditWhere, true);

                if (success && deleteRecords)
                {
                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    var rowsAffected = ctx.Database.ExecuteSqlCommand($"DELETE FROM [DeviceAudit] {deviceAuditWhere}");
                    success &= rowsAffected >= 0;
                }

                timer.Stop("Finished archiving device audits");

                if (!success)
                {
                    Log.Error("Error during archive device audits");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in ArchiveDeviceAudits()", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Moves device error history rows with an EventDate before the cutoff. The return value is
        /// the result of the copy step.
        /// </summary>
        private bool ArchiveDeviceErrors(DbContext ctx, DateTime archiveDate)
        {
            var timer = (LogTimer)null;
            var subProgress = _progress?.StartSubProgress();

            subProgress?.Report(new ProgressData(0, null, null, 2));

            try
            {
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                var deviceErrorWhere = $"WHERE [EventDate] < '{archiveDateValue}'";

                var recordCount = DseDatabaseService.Count<DeviceErrorHistory>(ctx, HvdsCatalog, deviceErrorWhere);
                timer = new LogTimer($"Archiving {recordCount} device errors");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyDeviceErrors, 2, false));
                var success = DseDatabaseService.CopyTable<DeviceErrorHistory>(ctx, HvdsCatalog, ArchiveCatalog, deviceErrorWhere, true);

                if (success)
                {
                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    var rowsAffected = ctx.Database.ExecuteSqlCommand($"DELETE FROM [DeviceErrorHistory] {deviceErrorWhere}");
                }

                timer.Stop("Finished archiving device errors");

                if (!success)
                {
                    Log.Error("Error during archive device errors");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in ArchiveDeviceErrors()", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Archives sample result reports that have items linked to old samples. A sample counts as
        /// old when its vial either has no protocol and completed before the cutoff, or belongs to
        /// a protocol started before the cutoff. The linked protocols and vials are copied without
        /// deleting them; the later protocol and vial passes remove them. Report, item and
        /// signature rows are copied and then deleted here.
        /// </summary>
        private bool ArchiveSampleResultsReports(DbContext ctx, DateTime archiveDate)
        {
            var timer = (LogTimer)null;
            var success = true;
            var sourceCatalog = HvdsCatalog;
            var subProgress = _progress?.StartSubProgress();

            subProgress?.Report(new ProgressData(0, "", "", 6));

            try
            {
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                var include = $" INNER JOIN [{sourceCatalog}]..[SampleResultReportItem] ON [SampleResultReport].[SampleResultReportId] = [SampleResultReportItem].[SampleResultReportId] ";
                var include2 = $" INNER JOIN [{sourceCatalog}]..[SampleResult] ON [SampleResultReportItem].[SampleResultId] = [SampleResult].[SampleResultId] ";
                var include3 = $" INNER JOIN [{sourceCatalog}]..[VialResult] ON [VialResult].[VialResultId] = [SampleResult].[VialResultId] ";
                var include4 = $" INNER JOIN [{sourceCatalog}]..[ProtocolResult] ON [ProtocolResult].[ProtocolResultId] = [VialResult].[ProtocolResultId]";
                // Restricts matches to reports that have at least one item row.
                var include5 = $" ([SampleResultReportItemId] IS NOT NULL) ";
                var include6 = $" ([VialResult].[ProtocolResultId] IS NULL) AND ([VialResult].[CompleteDate] < '{archiveDateValue}') ";
                var include7 = $" ([ProtocolResult].[StartedDate] < '{archiveDateValue}') ";
                // The protocol join becomes a FULL join so that vials with no protocol survive it
                // and can match the standalone-vial condition. Protocol-linked vials match the
                // StartedDate condition instead.
                var sampleReportWhere = $"WHERE [SampleResultReportId] IN ( SELECT DISTINCT [SampleResultReport].[SampleResultReportId] FROM [{sourceCatalog}]..[SampleResultReport] {include}{include2}{include3}{include4.Replace("INNER", "FULL")} WHERE {include5} AND ({include6} OR {include7}))";

                // Freezes the matching report IDs into a session temp table. The later filters,
                // including those handed to the protocol and vial passes, then all refer to the
                // same list.
                var cacheSampleReportIdQuery = $"SELECT [SampleResultReportId] INTO #SampleReportIdsForArchive FROM [{sourceCatalog}]..[SampleResultReport] {sampleReportWhere} ORDER BY [SampleResultReportId]";
                ctx.Database.ExecuteSqlCommand(cacheSampleReportIdQuery);
                sampleReportWhere = $"WHERE [SampleResultReport].[SampleResultReportId] IN (SELECT [SampleResultReportId] FROM #SampleReportIdsForArchive)";

                // Item and signature tables carry the SampleResultReportId column themselves, so
                // the table prefix is removed for their filters.
                var sampleRepWhereRef = sampleReportWhere.Replace("[SampleResultReport].", "");
                var sigWhere = sampleReportWhere.Replace("[SampleResultReport].", "");
                // Selects the protocols of vials whose samples appear in the frozen reports.
                // Standalone vials add NULL to the subquery, and IN never matches NULL.
                var protocolWhereStr = $"WHERE [ProtocolResultId] IN ( SELECT DISTINCT [VialResult].[ProtocolResultId] FROM [{sourceCatalog}]..[SampleResultReport] {include}{include2}{include3}{sampleReportWhere})";
                var vialWhereStr = $"WHERE [VialResultId] IN ( SELECT DISTINCT [SampleResult].[VialResultId] FROM [{sourceCatalog}]..[SampleResultReport] {include}{include2}{sampleReportWhere})";

                var recordCount = DseDatabaseService.Count<SampleResultReport>(ctx, HvdsCatalog, sampleReportWhere);
                // Returning here still runs the finally block, which drops the temp table; the
                // timer is still null, and nothing else needs it.
                if (recordCount == 0)
                {
                    Log.Info("No sample results reports to archive.");
                    return true;
                }

                timer = new LogTimer($"Archiving {recordCount} sample results reports.");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopySampleResultReports, 5, false));
                // Copy-only with no sub-progress. Each nested call creates and drops its own
                // #VialIdsForArchive, so the two calls do not clash.
                success = success && ArchiveProtocolResults(ctx, archiveDate, protocolWhereStr, false, false);
                subProgress?.Report(new ProgressData(step++));
                success = success && ArchiveVialResults(ctx, archiveDate, vialWhereStr, false, false);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<SampleResultReport>(ctx, sourceCatalog, ArchiveCatalog, sampleReportWhere, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<SampleResultReportItem>(ctx, sourceCatalog, ArchiveCatalog, sampleRepWhereRef, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<Signature>(ctx, sourceCatalog, ArchiveCatalog, sigWhere, true);

                if (success)
                {
                    var sb = new StringBuilder();
                    sb.AppendLine($"DELETE FROM [Signature] {sigWhere};");
                    sb.AppendLine($"DELETE FROM [SampleResultReportItem] {sampleRepWhereRef};");
                    // Items and signatures are deleted before the report rows, since both filters
                    // select through the temp table rather than the report table.
                    sb.AppendLine($"DELETE FROM [SampleResultReport] {sampleReportWhere};");

                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    success &= ctx.Database.ExecuteSqlCommand(sb.ToString()) >= 0;
                }

                timer.Stop("Finished archiving sample results reports");

                if (!success)
                {
                    Log.Error("Error during archive sample results reports");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in ArchiveSampleResultsReports", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                // The drop runs even after an exception so the temp table cannot block a later
                // SELECT INTO on the same connection.
                try
                {
                    var dropTableSql = "IF OBJECT_ID(N'tempdb..#SampleReportIdsForArchive') IS NOT NULL DROP TABLE #SampleReportIdsForArchive";
                    ctx.Database.ExecuteSqlCommand(dropTableSql);
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to drop temp table 'SampleReportIdsForArchive'", ex);
                }
                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Archives audit trail reports that have an item linked to an app audit or a device audit
        /// dated before the cutoff. The two conditions are joined with OR across separate
        /// subqueries. Linked audits are copied without deleting them; the later app and device
        /// audit passes remove them by Timestamp.
        /// </summary>
        private bool ArchiveAuditTrailReports(DbContext ctx, DateTime archiveDate)
        {
            var timer = (LogTimer)null;
            var success = true;
            var sourceCatalog = HvdsCatalog;
            var subProgress = _progress?.StartSubProgress();

            subProgress?.Report(new ProgressData(0, "", "", 6));

            try
            {
                var archiveDateValue = archiveDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                var reportItemInclude = $" INNER JOIN [{sourceCatalog}]..[AuditTrailReportItem] ON [AuditTrailReport].[AuditTrailReportId] = [AuditTrailReportItem].[AuditTrailReportId] ";
                var appAuditInclude = $" INNER JOIN [{sourceCatalog}]..[AppAudit] ON [AuditTrailReportItem].[AppAuditId] = [AppAudit].[AppAuditId] ";
                var deviceAuditInclude = $" INNER JOIN [{sourceCatalog}]..[DeviceAudit] ON [AuditTrailReportItem].[DeviceAuditId] = [DeviceAudit].[DeviceAuditId] ";
                var appAuditWhere = $" ([AppAudit].[Timestamp] < '{archiveDateValue}') ";
                var deviceAuditWhere = $" ([DeviceAudit].[Timestamp] < '{archiveDateValue}') ";
                // Each side uses INNER joins, so a report matches through either an old app audit
                // or an old device audit.
                var auditReportWhere = $"WHERE [AuditTrailReportId] IN ( SELECT DISTINCT [AuditTrailReport].[AuditTrailReportId] FROM [{sourceCatalog}]..[AuditTrailReport] {reportItemInclude}{appAuditInclude} WHERE {appAuditWhere}) OR [AuditTrailReportId] IN ( SELECT DISTINCT [AuditTrailReport].[AuditTrailReportId] FROM [{sourceCatalog}]..[AuditTrailReport] {reportItemInclude}{deviceAuditInclude} WHERE {deviceAuditWhere})";

                var cacheAuditReportIdQuery = $"SELECT [AuditTrailReportId] INTO #AuditReportIdsForArchive FROM [{sourceCatalog}]..[AuditTrailReport] {auditReportWhere} ORDER BY [AuditTrailReportId]";
                ctx.Database.ExecuteSqlCommand(cacheAuditReportIdQuery);
                // Later filters refer to the frozen ID list in #AuditReportIdsForArchive, so every
                // copy and delete acts on the same reports.
                auditReportWhere = $" WHERE [AuditTrailReport].[AuditTrailReportId] IN (SELECT [AuditTrailReportId] FROM #AuditReportIdsForArchive)";

                var auditRepWhereRef = auditReportWhere.Replace("[AuditTrailReport].", "");
                var sigWhere = auditReportWhere.Replace("[AuditTrailReport].", "");
                // Audit filters select the audit IDs referenced by items of the frozen reports.
                var appAuditWhereStr = $"WHERE [AppAuditId] IN ( SELECT DISTINCT [AuditTrailReportItem].[AppAuditId] FROM [{sourceCatalog}]..[AuditTrailReport] {reportItemInclude}{auditReportWhere})";
                var deviceAuditWhereStr = $"WHERE [DeviceAuditId] IN ( SELECT DISTINCT [AuditTrailReportItem].[DeviceAuditId] FROM [{sourceCatalog}]..[AuditTrailReport] {reportItemInclude}{auditReportWhere})";

                var recordCount = DseDatabaseService.Count<AuditTrailReport>(ctx, HvdsCatalog, auditReportWhere);
                if (recordCount == 0)
                {
                    Log.Info("No audit trail reports to archive.");
                    return true;
                }
                timer = new LogTimer($"Archiving {recordCount} audit trail reports.");

                var step = 0;
                subProgress?.Report(new ProgressData(step++, null, DsResources.Archive_CopyAuditTrailReports, 5, false));
                // Copy-only calls without sub-progress; the deletes come from the standalone audit
                // passes that run next in ArchiveResults.
                success = success && ArchiveAppAudits(ctx, archiveDate, appAuditWhereStr, false, false);
                subProgress?.Report(new ProgressData(step++));
                success = success && ArchiveDeviceAudits(ctx, archiveDate, deviceAuditWhereStr, false, false);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<AuditTrailReport>(ctx, sourceCatalog, ArchiveCatalog, auditReportWhere, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<AuditTrailReportItem>(ctx, sourceCatalog, ArchiveCatalog, auditRepWhereRef, true);
                subProgress?.Report(new ProgressData(step++));
                success = success && DseDatabaseService.CopyTable<Signature>(ctx, sourceCatalog, ArchiveCatalog, sigWhere, true);

                if (success)
                {
                    var sb = new StringBuilder();
                    sb.AppendLine($"DELETE FROM [Signature] {sigWhere};");
                    sb.AppendLine($"DELETE FROM [AuditTrailReportItem] {auditRepWhereRef};");
                    // Signatures and items go first; all three statements filter on the frozen
                    // temp-table IDs.
                    sb.AppendLine($"DELETE FROM [AuditTrailReport] {auditReportWhere};");

                    subProgress?.Report(new ProgressData(step++, DsResources.Archive_RemovingRecords));
                    ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                    success &= ctx.Database.ExecuteSqlCommand(sb.ToString()) >= 0;
                }

                timer.Stop("Finished archiving audit trail reports");

                if (!success)
                {
                    Log.Error("Error during archive audit trail reports");
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in ArchiveAuditTrailReports", ex);
                timer?.Stop();
                return false;
            }
            finally
            {
                try
                {
                    var dropTableSql = "IF OBJECT_ID(N'tempdb..#AuditReportIdsForArchive') IS NOT NULL DROP TABLE #AuditReportIdsForArchive";
                    ctx.Database.ExecuteSqlCommand(dropTableSql);
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to drop temp table 'AuditReportIdsForArchive'", ex);
                }

                subProgress?.Report(ProgressData.ProgressComplete);
            }
        }

        /// <summary>
        /// Marks the archive catalog's single DBInfo row as an archive, stamps the time and
        /// versions, and takes the schema version from hvdsdb. Any exception, including
        /// SingleOrDefault finding more than one row, is logged and returns false.
        /// </summary>
        private bool SetArchiveDBInfo(DataAccess.HVDSContext ctx)
        {
            try
            {
                // Get the schema version from the HVDS database
                ctx.Database.Connection.ChangeDatabase(HvdsCatalog);
                // AsNoTracking keeps the hvdsdb row out of the context. Otherwise the context
                // would already track an entity with that key, and the query against the archive
                // catalog would hand back the tracked hvdsdb instance instead.
                var schemaVersion = ctx.DBInfoes.AsNoTracking().SingleOrDefault()?.SchemaVersion;

                // Update the DbInfo table with archive information
                ctx.Database.Connection.ChangeDatabase(ArchiveCatalog);
                // An empty archive catalog gets a new row with ID 1, which SaveChanges inserts.
                var dbInfo = ctx.DBInfoes.SingleOrDefault() ??
                    ctx.DBInfoes.Add(new DBInfo() { DBInfo_ID = 1 });

                dbInfo.IsArchive = true;
                dbInfo.ArchiveTimestamp = DateTimeOffset.Now;
                dbInfo.AppVersion = AppConstants.AppVersion.Version();
                // Falls back to the application version when hvdsdb has no DBInfo row.
                dbInfo.SchemaVersion = schemaVersion ?? dbInfo.AppVersion;
                dbInfo.LastUpdated = DateTimeOffset.Now;

                // The connection is still on the archive catalog, so the insert or update is
                // written there.
                ctx.SaveChanges();

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in UpdateDBInfo()", ex);
                return false;
            }
        }

        #endregion

    }
}
