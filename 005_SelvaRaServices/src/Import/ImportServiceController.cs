/*
 * Runs imports of files or analyzer connections under a shared data-processing lock, then writes
 * the outcome to the audit trail and reports progress. Both public methods poll for the lock, hand
 * the work to services from ImportServiceFactory, release the lock in a finally block, mark items
 * without a result as canceled if the token fired, and audit every attempted item. When at least
 * one item was added, they write a second audit entry listing the items that were not added, each
 * with a reason. File imports may also shrink databases after importing. The progress sink and
 * token given to the constructor are shared by both methods.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Validation;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import.Factory;
using SelvaRa.Services.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SelvaRa.Services.Sql;

namespace SelvaRa.Services.Import
{
    public class ImportServiceController
    {
        /// <summary>
        /// May be null; every report in this class goes through the null-conditional operator, so a
        /// null sink only suppresses progress messages.
        /// </summary>
        private IAggregateProgress<ProgressData> _progress;
        /// <summary>
        /// Checked while waiting for the lock and before each service call, and it also picks the
        /// final progress state and whether unfinished items are marked canceled.
        /// </summary>
        private CancellationToken _token;
        
        public ImportServiceController(IAggregateProgress<ProgressData> progress, CancellationToken token)
        {
            _progress = progress;
            _token = token;
        }

        /// <summary>
        /// Returns false only when validation fails or an unexpected exception occurs; a license
        /// shortage is caught separately and leaves the result true. Shrink errors from the cleanup
        /// step are not caught here and reach the caller, but only after the lock is released.
        /// </summary>
        public bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes, User signer)
        {
            bool success = true;            
            bool needMoreLicenses = false;
            string error = "Need more licenses";
            int additionalLicensesRequired = 0;

            bool importedDatabases = importFiles.Any(p => p.SourceType == ImportSourceType.DP2_DB);
            bool importedExperiments = (importFiles.Any(p => p.SourceType == ImportSourceType.DP2_Archive) || importFiles.Any(p => p.SourceType == ImportSourceType.M9_DB));
            // Only database and archive sources trigger the shrink step; other source types skip
            // it, along with its extra progress step.
            bool shrinkDb = importedDatabases || importedExperiments;

            // One step per file plus one for the shrink. For example, three files with one DP2_DB
            // give four steps, and the cleanup step is reported at index 3 (totalSteps-1).
            var totalSteps = importFiles.Count + (shrinkDb ? 1 : 0);
            var progressIndicator = new ImportProgress(_progress, _token, importFiles.Count, 0, totalSteps);
            bool dataLockSet = false;

            try
            {

                // Keeps only failed validations; any failure stops the whole batch before the lock
                // is requested, so no file is imported.
                var invalidResults = ImportFileValidation.Validate(importFiles).Where(x => x.Result == false);
                if (invalidResults.Any())
                {
                    foreach (var invalid in invalidResults)
                    {
                        Log.Error($"Import file: {invalid.FileName} is invalid: {Environment.NewLine}{StringFormat.ConvertToString(invalid.Errors)}");
                    }
                    success = false;
                }
                else if (success)
                {
                    _progress?.Report(new ProgressData(DsResources.Progress_WaitingForDataLock));
                    // Retries with no delay until the lock is taken. If canceled while waiting,
                    // dataLockSet stays false, the group loop below stops at its first check, and
                    // the finally block does not release a lock it never took.
                    do
                    {
                        if (_token.IsCancellationRequested)
                        {
                            break;
                        }
                        dataLockSet = DataProcessingService.SetDataProcessLock(DataProcessingType.Import, true);
                    }
                    while (!dataLockSet);

                    // Files whose source types map to the same service type go to one service in
                    // one call, ordered by SourceType within the group.
                    var groupedImports = importFiles.GroupBy(f => f.SourceType.ImportServiceType())
                        .Select(g => new
                        {
                            ImportServiceType = g.Key,
                            ImportFiles = g.OrderBy(x => x.SourceType).ToList()
                        });

                    foreach (var importGroup in groupedImports)
                    {
                        if (_token.IsCancellationRequested)
                        {
                            break;
                        }

                        // A new service is made for each group, but all of them share
                        // progressIndicator, so their steps add up on one progress scale.
                        var importService = ImportServiceFactory.Create(importGroup.ImportServiceType);
                        importService.SetProgressIndicator(progressIndicator, _token);
                        importService.Import(importGroup.ImportFiles, timeZone, selectedDataTypes);
                    }
                    _progress?.Report(new ProgressData(DsResources.Progress_ImportComplete));
                }
            }
            catch (AnalyzerLicenseException ex)
            {
                Log.Error(null, string.Format("Not enough analyzer licenses. ({0})",ex.AdditionalLicensesRequired), ex);
                needMoreLicenses = true;
                error = ex.Message;
                additionalLicensesRequired = ex.AdditionalLicensesRequired;
            }
            catch (Exception ex)
            {
                Log.Error("Exception in Import", ex);                
                success = false;
            }
            finally
            {
                // The nested finally makes sure the lock is released even if reporting or
                // shrinking throws.
                try
                {
                    // Cancel is turned off during cleanup because the shrink cannot be stopped
                    // partway.
                    _progress?.Report(new ProgressData(canCancel: false));
                    if (shrinkDb)
                    {
                        _progress?.Report(new ProgressData((totalSteps-1), "", DsResources.Progress_CleaningUpFiles));

                        var subProgress = _progress?.StartSubProgress();
                        // The sub-progress runs on a 0–10000 scale. The timer reports elapsed
                        // milliseconds, capped at 10000, so the bar fills over ten seconds
                        // whatever the shrink takes; at 3.4 s it shows 3400.
                        subProgress?.Report(new ProgressData(0d, null, null, 10000));

                        var startTime = DateTime.Now;
                        // Created without a due time, so it does not fire until Change starts it
                        // at 200 ms intervals.
                        var sendTimer = new System.Threading.Timer(state =>
                            subProgress?.Report(new ProgressData(Math.Min(10000, DateTime.Now.Subtract(startTime).TotalMilliseconds))
                        ));
                        sendTimer.Change(200, 200);

                        if (importedDatabases)
                        {
                            // Shrinks only if at least one DP2_DB file was not canceled; a file
                            // with no result yet counts as not canceled.
                            if (importFiles.Any(p => p.SourceType == ImportSourceType.DP2_DB && p.ImportResult?.Action != ImportAction.Canceled))
                            {
                                DseDatabaseService.ShrinkDB(DataSourceType.HvdsArchiveViewDb);
                            }                        
                        }
                        if (importedExperiments)
                        {
                            if (importFiles.Any(p => (p.SourceType == ImportSourceType.DP2_Archive || p.SourceType == ImportSourceType.M9_DB) && p.ImportResult?.Action != ImportAction.Canceled))
                            {
                                DseDatabaseService.ShrinkDB(DataSourceType.HvdsStageDb);
                            }
                        }
                        // Infinite due time and period stop the timer before the sub-progress is
                        // marked complete, so no late tick overwrites the completed state.
                        sendTimer.Change(-1, -1);
                        subProgress?.Report(ProgressData.ProgressComplete);
                    }
                }
                finally
                {
                    if (dataLockSet)
                    {
                        DataProcessingService.SetDataProcessLock(DataProcessingType.Import, false);
                    }
                }
            }

            // Files never reached because of cancellation get a Canceled result, so the report
            // lists them with the user-cancel message instead of an unset result.
            if (_token.IsCancellationRequested)
            {
                foreach (var file in importFiles.Where(p=> p.ImportResult == null))
                {
                    file.ImportResult = new ImportResult(false, ImportAction.Canceled);
                }
            }

            // These queries are lazy and are re-evaluated each time they are enumerated, so they
            // see the result changes made below.
            var processedFiles = importFiles.Where(p => p.ImportResult?.Action.HasFlag(ImportAction.Added) == true 
                                                        || p.ImportResult?.Action.HasFlag(ImportAction.PartialAddOrUpdate) == true);
            var ignoredFiles = importFiles.Except(processedFiles);
            
            var filePaths = string.Join(Environment.NewLine, importFiles.Select(p => p.FilePath));
            // The first audit entry lists every file given to Import, whatever its outcome.
            DsAuditTrail.Add(DsAuditEvent.ImportFiles, signer, filePaths);
            try
            {
                // Details for files that were not added are audited only when at least one file
                // was added; otherwise only the full list above is recorded.
                if (processedFiles.Any())
                {
                    var processedFilePaths = string.Join(Environment.NewLine, processedFiles.Select(p => p.FilePath));
                    
                    var ignoredFileResults = new List<string>();
                    foreach (var file in ignoredFiles)
                    {
                        // A missing result is treated as NotExecuted. The reasons are checked in
                        // order: duplicates, missing related protocols, cancellation, then the
                        // stored error text.
                        var action = file.ImportResult?.Action ?? ImportAction.NotExecuted;
                        // When licenses ran short, each ignored file keeps its action but its
                        // error is replaced. With a shortfall of 2, a file with no matching flag
                        // reports Import_ErrorAnalyzerLicenses formatted with 2.
                        if (needMoreLicenses)
                        {
                            string resultError = string.Format(DsResources.Import_ErrorAnalyzerLicenses, additionalLicensesRequired);
                            file.ImportResult = new ImportResult(false, action, resultError);
                        }
                        if (!action.HasFlag(ImportAction.Added) && !action.HasFlag(ImportAction.PartialAddOrUpdate))
                        {
                            var result = file.FilePath;
                            if (action.HasFlag(ImportAction.Duplicates) || action.HasFlag(ImportAction.Duplicates))
                            {
                                result += " : " + DsResources.ImportResult_NoNewRecords;
                            }
                            else if (action.HasFlag(ImportAction.MissingRelatedProtocols))
                            {
                                result += " : " + DsResources.ImportResult_MissingRelatedProtocol;
                            }
                            else if (action.HasFlag(ImportAction.Canceled))
                            {
                                result += " : " + DsResources.Import_CanceledByUser;
                            }
                            else
                            {
                                result += " : " + (file.ImportResult?.Error ?? "Unset Import Result");
                            }
                            ignoredFileResults.Add(result);
                        }
                    }
                    var ignoredFilePaths = string.Join(Environment.NewLine, ignoredFileResults);

                    DsAuditTrail.Add(DsAuditEvent.ImportFiles, signer, ignoredFilePaths);
                }

                // Listeners are notified even when nothing was added. An exception here or in the
                // audit step is logged and does not change the return value.
                EventBus.OnDataUpdated(this);
            }
            catch(Exception ex)
            {
                Log.Error("Error cleaning up import files.", ex);
            }
            // Sent after the audit, so a canceled run ends in the canceled state even if cleanup
            // finished.
            _progress?.Report(_token.IsCancellationRequested ? ProgressData.ProgressCanceled : ProgressData.ProgressComplete);

            // The license shortage is logged and flagged to the error service only after progress
            // has been reported complete.
            if (needMoreLicenses)
            {
                AppErrorDataService.LogNotEnoughLicenses("Activations");
                Log.Error(error);
                EventBus.OnDataUpdated(this);
            }

            return success;
        }

        /// <summary>
        /// With isAuto the lock is never requested, so dataLockSet stays false and the finally
        /// block does not release anything; the caller is then responsible for coordinating.
        /// Returns false only if an exception escapes the analyzer loop.
        /// </summary>
        public bool ImportFromAnalyzers(List<ImportAnalyzer> analyzers, 
            ImportDataType selectedDataTypes, User signer, bool isAuto = false, IProgress<ProgressData> progress = null)
        {
            bool success = true;
            // Two progress steps per analyzer, so three analyzers give six steps; there is no
            // extra shrink step here.
            var totalSteps = analyzers.Count() * 2;

            var progressIndicator = new ImportProgress(_progress, _token, analyzers.Count(), 0, totalSteps);
            bool dataLockSet = false;

            try
            {
                if (!isAuto)
                {
                    _progress?.Report(new ProgressData(DsResources.Progress_WaitingForDataLock));
                    do
                    {
                        if (_token.IsCancellationRequested)
                        {
                            break;
                        }

                        dataLockSet = DataProcessingService.SetDataProcessLock(DataProcessingType.Import, true);
                    }
                    while (!dataLockSet);
                }

                foreach (var analyzer in analyzers)
                {
                    if (_token.IsCancellationRequested)
                    {
                        break;
                    }
                    // Each analyzer gets its own M500 service, and all of them share one progress
                    // indicator.
                    var importService = SelvaRa.Services.Import.Factory.ImportServiceFactory.Create(ImportServiceType.M500);
                    importService.SetProgressIndicator(progressIndicator, _token);
                    (importService as M500ImportService).ImportFromAnalyzer(analyzer, selectedDataTypes);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in Import", ex);
                success = false;
            }
            finally
            {
                // Cancel is turned off before the lock is released and the results are reported,
                // the same as in Import.
                _progress?.Report(new ProgressData(canCancel: false));

                if (dataLockSet)
                {
                    DataProcessingService.SetDataProcessLock(DataProcessingType.Import, false);
                }
            }

            // Analyzers not reached because of cancellation are marked Canceled, so they appear in
            // the skipped list with the user-cancel message.
            if (_token.IsCancellationRequested)
            {
                foreach (var analyzer in analyzers.Where(p => p.ImportResult == null))
                {
                    analyzer.ImportResult = new ImportResult(false, ImportAction.Canceled);
                }
            }

            // Same classification as for files: an analyzer counts as processed if its action has
            // Added or PartialAddOrUpdate.
            var processedIntegrations = analyzers.Where(p => p.ImportResult?.Action.HasFlag(ImportAction.Added) == true ||
                                                              p.ImportResult?.Action.HasFlag(ImportAction.PartialAddOrUpdate) == true);
            var skippedIntegrations = analyzers.Except(processedIntegrations);
            
            // The audit lists every analyzer by NameWithIP, while the skipped-analyzer details
            // below use Name only.
            var analyzerNames = string.Join(Environment.NewLine, analyzers.Select(p => p.NameWithIP));
            DsAuditTrail.Add(DsAuditEvent.ImportFiles, signer, analyzerNames);
            try
            {
                if (processedIntegrations.Any())
                {
                    var processedIntegrationNames = string.Join(Environment.NewLine, processedIntegrations.Select(p => p.Name));
                    
                    var skippedIntegrationResults = new List<string>();
                    foreach (var integration in skippedIntegrations)
                    {
                        var action = integration.ImportResult?.Action ?? ImportAction.NotExecuted;
                        // Uses the same order of reasons as file imports. There is no license
                        // handling here, so the stored error text is used as it is.
                        if (!action.HasFlag(ImportAction.Added) && !action.HasFlag(ImportAction.PartialAddOrUpdate))
                        {
                            var result = integration.Name;
                            if (action.HasFlag(ImportAction.Duplicates) || action.HasFlag(ImportAction.Duplicates))
                            {
                                result += " : " + DsResources.ImportResult_NoNewRecords;
                            }
                            else if (action.HasFlag(ImportAction.MissingRelatedProtocols))
                            {
                                result += " : " + DsResources.ImportResult_MissingRelatedProtocol;
                            }
                            else if (action.HasFlag(ImportAction.Canceled))
                            {
                                result += " : " + DsResources.Import_CanceledByUser;
                            }
                            else
                            {
                                result += " : " + (integration.ImportResult?.Error ?? "Unset Import Result");
                            }
                            skippedIntegrationResults.Add(result);
                        }
                    }
                    var skippedIntegrationNames = string.Join(Environment.NewLine, skippedIntegrationResults);

                    DsAuditTrail.Add(DsAuditEvent.ImportFiles, signer, skippedIntegrationNames);
                }

                // Listeners are notified whether or not anything was added; failures in this block
                // are only logged.
                EventBus.OnDataUpdated(this);
            }
            catch(Exception ex)
            {
                Log.Error("Error cleaning up import files.", ex);
            }
            _progress?.Report(_token.IsCancellationRequested ? ProgressData.ProgressCanceled : ProgressData.ProgressComplete);

            return success;
        }
    }
}
