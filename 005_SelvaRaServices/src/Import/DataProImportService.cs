/*
 * Imports DataPro 2 data, from either a restorable database backup or an archive file, into the
 * application's HVDS database as protocol results, application audits and device error histories.
 * Import checks the analyzer types of all files and sends each file down the database path or the
 * archive path. Both paths register the analyzers named in the protocols and errors before
 * anything else, because the later conversions look analyzers up by serial number. They then
 * convert each selected category, splitting records into new ones and ones that update existing
 * HVDS rows, and save them through the data services. The time zone stored by Import is applied to
 * every converted record, and each path reports progress in steps and sets the file's
 * ImportResult.
 */
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.DataPro;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.DataAccess.Archive;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Sql;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;
using System.Text.RegularExpressions;
using DpSignature = SelvaRa.Objects.DataPro.Signature;
using DsSignature = SelvaRa.Objects.Data.Signature;

namespace SelvaRa.Services.Import
{
    /// <summary>
    /// Imports DataPro 2 protocols and errors as one or more ProtocolResult(s)
    /// </summary>
    public class DataProImportService : ImportServiceBase
    {
        // Update this whenever the M9 schema gets upgraded.
        // Remember to update the matching unit test values as well as the
        // db creation scripts!
        private const int EXPECTED_SCHEMA_VERSION_AFTER_UPGRADE = 34;

        public DataProImportService()
        {
        }

        /// <summary>
        /// Returns false without importing anything if any file's analyzer type is outside the
        /// types that the two DataPro 2 source types accept; otherwise each file is imported on its
        /// own and the return value is the combined success of all of them.
        /// </summary>
        public override bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes)
        {
            // Stored in a field so that the conversion methods below can stamp every record with
            // the time zone without passing it around.
            _timeZone = timeZone;

            // The accepted set is the union of both source types' analyzer types, so a file passes
            // this check if either source type accepts its analyzer type, whatever its own source
            // type is.
            var validTypes = ImportSourceType.DP2_DB.AnalyzerTypes().Union(ImportSourceType.DP2_Archive.AnalyzerTypes());

            var invalidTypeFiles = importFiles.Where(x => !validTypes.Contains(x.AnalyzerType));

            if (invalidTypeFiles.Any())
            {
                Log.Error("Invalid Analyzer Types found: " + string.Join(",", invalidTypeFiles) + " | Expecting Dynamic for DP2");
                return false;
            }

            // Only the two DataPro 2 source types are dispatched; a file with any other source
            // type is passed over by this switch.
            ForEachImportFile(importFiles, _token, (importFile) =>
            {
                switch (importFile.SourceType)
                {
                    case ImportSourceType.DP2_DB:
                        ImportFromDB(importFile, importFile.AnalyzerType, selectedDataTypes);
                        break;

                    case ImportSourceType.DP2_Archive:
                        ImportFromArchive(importFile, importFile.AnalyzerType, selectedDataTypes);
                        break;
                }
            });

            // All is true for an empty list, so an empty input counts as success.
            return importFiles.All(p => p.ImportResult.Success);
        }

        /// <summary>
        /// Imports aDataPro DB and downloads all protocol and error data into ProtocolResult objects for further processing.
        /// </summary>
        /// <param name="importFile"></param>
        /// <param name="selectedDataTypes"></param>
        private void ImportFromDB(ImportFile importFile, AnalyzerType defaultType, ImportDataType selectedDataTypes)
        {
            // A concrete type is needed because it becomes the AnalyzerTypeId of any analyzer
            // whose own type string cannot be recognised.
            if (defaultType == AnalyzerType.Dynamic)
            {
                throw new ArgumentException($"Cannot create protocols with AnalyzerType.Dynamic", nameof(defaultType));
            }

            // result starts as true and is only cleared by a failure; loading records whether the
            // current step is loading or saving, so the catch block can choose the right error
            // message.
            bool result = true;
            ImportAction action = ImportAction.NotExecuted;
            string errorMsg = null;
            bool loading = false;
            // The All flag turns on every category, so for example a selection of Audit_Trail
            // alone imports audits only, while All imports protocols, audits and errors.
            var importProtocols = selectedDataTypes.HasAnyFlag(ImportDataType.Data_History | ImportDataType.All);
            var importAudits = selectedDataTypes.HasAnyFlag(ImportDataType.Audit_Trail | ImportDataType.All);
            var importErrors = selectedDataTypes.HasAnyFlag(ImportDataType.Error_History | ImportDataType.All);
            // Restore and clean-up always count as two steps, and each selected category adds a
            // load step and a save step. With protocols and errors selected, for example, the
            // total is 2 + 2 + 2 = 6.
            var totalSteps = 2;
            if (importProtocols) totalSteps += 2;
            if (importAudits) totalSteps += 2;
            if (importErrors) totalSteps += 2;

            try
            {
                _progress?.StartFileImport(importFile, totalSteps);

                Log.Info("Importing DP2 Database");

                _progress?.StartStep(string.Format(DsResources.Progress_RestoringDeviceDatabase, AppType.DataPro2));
                // The backup is restored into the local DataPro database that the DataProContext
                // instances below read from.
                bool restored = DseDatabaseService.RestoreDP2DB(importFile.FilePath);
                _progress?.StepComplete();

                // The schema is checked even when the restore failed, but a failed restore takes
                // priority when the error message is chosen.
                bool isSchemaValid = IsSchemaValid();

                // This return is inside the try block, so the finally block still clears the
                // restored database, but SetResult and FileImportComplete at the end of the method
                // are not reached.
                if (!restored || !isSchemaValid)
                {
                    Log.Error("Failed to restore DP2 database");
                    importFile.ImportResult = new ImportResult(false, action, !restored ? DsResources.ImportResult_DpRestoreFailed : DsResources.ImportResult_DpInvalidSchema);
                    return;
                }
                ImportAction protocolAction = ImportAction.NotExecuted;
                ImportAction auditAction = ImportAction.NotExecuted;
                ImportAction errorAction = ImportAction.NotExecuted;

                // Analyzers must exist in HVDS before protocols or errors are converted, because
                // CreateProtocolResults and CreateDeviceErrorHistories throw when a serial number
                // has no analyzer. Audits do not need this step.
                if (importProtocols || importErrors)
                {
                    List<Dp2AnalyzerInfo> dpAnalyzerInfo = new List<Dp2AnalyzerInfo>();
                    using (DataProContext ctx = DataServiceUtil.CreateContext(DataSourceType.Dpldb, false, false, true) as DataProContext)
                    {
                        if (importProtocols)
                        {
                            // The context is disposed before saving, so the serial numbers and
                            // types are read here, while it is still open.
                            dpAnalyzerInfo.AddRange(GetDp2AnalyzerInfo(ctx.RunProtocols.AsNoTracking()));
                        }

                        if (importErrors)
                        {
                            dpAnalyzerInfo.AddRange(GetDp2AnalyzerInfo(ctx.DeviceErrorEvents.AsNoTracking()));
                        }
                    }

                    SaveDp2Analyzers(dpAnalyzerInfo, defaultType);
                }

                string loadMessage = string.Format(DsResources.Progress_LoadingDeviceData, AppType.DataPro2);

                // This is brittle... however, the result set will never be 100% accurate unless the import pipeline itself
                // is redesigned.
                if (importProtocols && CheckCanContinue(ref action, ref result))
                {
                    // The protocol-type filter is applied in the database query, so protocols of
                    // types that were not selected are never loaded.
                    List<int> filteredTypeIds = CreateProtocolTypesFilter(selectedDataTypes);

                    _progress?.StartStep(loadMessage);
                    // Set before loading and cleared after it, so that an exception thrown while
                    // loading is reported with the loading message and one thrown while saving is
                    // reported with the saving message.
                    loading = true;
                    IEnumerable<RunProtocol> skipped;
                    List<ProtocolResult> dbResults = LoadProtocolResultsFromDB(filteredTypeIds, ref protocolAction, out skipped);
                    // The Duplicates flag is set by CreateProtocolResults when unsynchronized
                    // protocols were left out, and the skipped ones are written to the audit trail
                    // so that they can be traced.
                    if (protocolAction.HasFlag(ImportAction.Duplicates))
                    {
                        AddSkippedUnsynchronizedAudit(importFile, skipped);
                    }
                    action |= protocolAction;
                    loading = false;
                    _progress?.StepComplete();

                    // Update through end of import
                    _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, AppType.DataPro2));
                    // Saving happens in a separate step after loading, so a failure here leaves
                    // loading false and the saving message is chosen.
                    ProtocolDataService.SaveProtocolResults(dbResults, _progress?.StartAggregateSubProgress());
                    _progress?.StepComplete();
                }

                // Each category is gated by CheckCanContinue with the same action and result, so
                // the outcome of an earlier category can decide whether this one runs.
                if (importAudits && CheckCanContinue(ref action, ref result))
                {
                    _progress?.StartStep(loadMessage);
                    loading = true;
                    List<AppAudit> dbAuditResults = LoadAuditsFromDB(ref auditAction);
                    action |= auditAction;
                    loading = false;
                    _progress?.StepComplete();
                    _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceAudits, AppType.DataPro2));
                    AuditDataService.SaveAppAudits(dbAuditResults, _progress?.StartAggregateSubProgress());
                    _progress?.StepComplete();
                }

                if (importErrors && CheckCanContinue(ref action, ref result))
                {
                    _progress?.StartStep(loadMessage);
                    loading = true;
                    List<DeviceErrorHistory> dbErrors = LoadDeviceErrorsFromDB(ref errorAction);
                    action |= errorAction;
                    loading = false;
                    _progress?.StepComplete();
                    _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceErrors, AppType.DataPro2));
                    DeviceErrorDataService.SaveDeviceErrors(dbErrors, _progress?.StartAggregateSubProgress());
                    _progress?.StepComplete();
                }

            }
            catch (AnalyzerLicenseException dgEx)
            {
                // The message carries the number of additional licenses the exception reports as
                // required.
                Log.Error(this, $"Not enough analyzer licenses. ({dgEx.AdditionalLicensesRequired})", dgEx);
                errorMsg = string.Format(DsResources.Import_ErrorAnalyzerLicenses, dgEx.AdditionalLicensesRequired);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in ImportFromDB()", ex);
                var processMessage = loading ? DsResources.Import_ErrorLoading : DsResources.Import_ErrorSaving;
                errorMsg = processMessage;
                result = false;
                // If some records were already added or updated before the failure, the action is
                // marked as partial so that the result shows the data was only partly imported.
                if (action.HasAnyFlag(ImportAction.Added | ImportAction.Updated))
                {
                    action |= ImportAction.PartialAddOrUpdate;
                }
            }
            finally
            {
                // Runs on success, on failure and on the early return after a failed restore, so
                // the restored DataPro database never stays behind after an import attempt.
                _progress?.StartStep(string.Format(DsResources.Progress_CleanUpfiles, AppType.DataPro2));
                // Always clean-up
                DseDatabaseService.ClearDB(DataSourceType.Dpldb);
                _progress?.StepComplete();
            }

            // This is reached only when the method does not return early; the action collects the
            // flags of every category that ran.
            SetResult(importFile, result, action, errorMsg);
            _progress?.FileImportComplete();
        }

        /// <summary>
        /// Loads the whole archive into memory and converts it with the same conversion methods as
        /// the database path; unlike that path it has no database to restore or clear.
        /// </summary>
        private void ImportFromArchive(ImportFile importFile, AnalyzerType defaultType, ImportDataType selectedDataTypes)
        {
            if (defaultType == AnalyzerType.Dynamic)
            {
                throw new ArgumentException($"Cannot create protocols with AnalyzerType.Dynamic", nameof(defaultType));
            }

            // result starts as false and becomes true only if the archive loads, so a file whose
            // archive cannot be loaded is reported as a failure with the loading message.
            bool result = false;
            ImportAction action = ImportAction.NotExecuted;
            string errorMsg = null;
            DataProArchive archive = new DataProArchive();

            string filePath = importFile.FilePath;
            Log.Info("Importing DP2 archive from: " + filePath);
            try
            {
                var importProtocols = selectedDataTypes.HasAnyFlag(ImportDataType.Data_History | ImportDataType.All);
                var importAudits = selectedDataTypes.HasAnyFlag(ImportDataType.Audit_Trail | ImportDataType.All);
                var importErrors = selectedDataTypes.HasAnyFlag(ImportDataType.Error_History | ImportDataType.All);
                // One step for loading the archive plus one for each selected category, so with
                // all three categories selected the total is 4.
                var totalSteps = 1;
                if (importProtocols) totalSteps++;
                if (importAudits) totalSteps++;
                if (importErrors) totalSteps++;

                _progress?.StartFileImport(importFile, totalSteps);
                _progress?.StartStep(string.Format(DsResources.Progress_LoadingDeviceData, AppType.DataPro2));

                // The loaded archive exposes RunProtocols, Audits and DeviceErrorEvents, which are
                // read in memory below.
                result = archive.LoadArchive(filePath, _progress?.StartAggregateSubProgress(), true);
                _progress?.StepComplete();
                if (!result)
                {
                    errorMsg = DsResources.Import_ErrorLoading;
                }
                else
                {
                    // Analyzers are registered from the archive contents before any conversion,
                    // for the same reason as in the database path.
                    if (importProtocols || importErrors)
                    {
                        List<Dp2AnalyzerInfo> dpAnalyzerInfo = new List<Dp2AnalyzerInfo>();

                        if (importProtocols)
                        {
                            dpAnalyzerInfo.AddRange(GetDp2AnalyzerInfo(archive.RunProtocols));
                        }

                        if (importErrors)
                        {
                            dpAnalyzerInfo.AddRange(GetDp2AnalyzerInfo(archive.DeviceErrorEvents));
                        }

                        SaveDp2Analyzers(dpAnalyzerInfo, defaultType);
                    }

                    // This is brittle... however, the result set will never be 100% accurate unless the import pipeline itself
                    // is redesigned.
                    if (importProtocols && CheckCanContinue(ref action, ref result))
                    {
                        // In memory the filter compares ProtocolType_ID with GetValueOrDefault, so
                        // a protocol with no type id is compared as 0.
                        List<int> protocolTypeIDs = CreateProtocolTypesFilter(selectedDataTypes);

                        // Filter by Protocol Type - for speed
                        var filteredProtocols = archive.RunProtocols.Where(rp => protocolTypeIDs.Contains(rp.ProtocolType_ID.GetValueOrDefault())).ToList();

                        _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceProtocols, AppType.DataPro2));
                        IEnumerable<RunProtocol> skipped = null;
                        ImportAction temp = ImportAction.NotExecuted;
                        // CreateProtocolResults gets its own action variable here, so the
                        // Duplicates check below looks only at the flags this call set.
                        List<ProtocolResult> newResults = CreateProtocolResults(filteredProtocols, ref temp, out skipped);
                        if (temp.HasFlag(ImportAction.Duplicates))
                        {
                            AddSkippedUnsynchronizedAudit(importFile, skipped);
                        }

                        // skipped is a deferred query, so Count runs the unsynchronized filter
                        // over the archive protocols again.
                        var count = 0;
                        if (skipped != null)
                        {
                            count = skipped.Count();
                        }

                        // The number of skipped protocols is passed along so that GetImportAction
                        // can take the records that were left on purpose into account.
                        action |= (temp | GetImportAction(newResults, filteredProtocols, count));

                        ProtocolDataService.SaveProtocolResults(newResults, _progress?.StartAggregateSubProgress());
                        _progress?.StepComplete();
                    }

                    if (importAudits && CheckCanContinue(ref action, ref result))
                    {
                        _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceAudits, AppType.DataPro2));
                        // CreateAppAudits already adds its own GetImportAction flags to action,
                        // and combining the flags again on the next line with OR leaves them
                        // unchanged.
                        List<AppAudit> newResults = CreateAppAudits(archive.Audits, ref action);
                        action |= GetImportAction(newResults, archive.Audits);
                        AuditDataService.SaveAppAudits(newResults, _progress?.StartAggregateSubProgress());
                        _progress?.StepComplete();
                    }

                    if (importErrors && CheckCanContinue(ref action, ref result))
                    {
                        _progress?.StartStep(string.Format(DsResources.Progress_ImportingDeviceErrors, AppType.DataPro2));
                        // Only errors not found in HVDS, or acknowledged errors whose HVDS rows
                        // can be updated, come back from this call.
                        var dpErrors = CreateDeviceErrorHistories(archive.DeviceErrorEvents, ref action);
                        action |= GetImportAction(dpErrors, archive.DeviceErrorEvents);
                        DeviceErrorDataService.SaveDeviceErrors(dpErrors, _progress?.StartAggregateSubProgress());
                        _progress?.StepComplete();
                    }
                }
            }
            catch (AnalyzerLicenseException dgEx)
            {
                Log.Error(this, $"Not enough analyzer licenses. ({dgEx.AdditionalLicensesRequired})", dgEx);
                errorMsg = string.Format(DsResources.Import_ErrorAnalyzerLicenses, dgEx.AdditionalLicensesRequired);
            }
            catch (Exception ex)
            {
                // Any failure while loading or saving is reported with the saving message, because
                // this path does not track whether it was loading.
                Log.Error(this, "Exception in ImportResultFile()", ex);
                result = false;
                errorMsg = DsResources.Import_ErrorSaving;
            }

            // The result is always written here, including when the archive failed to load or an
            // exception was caught.
            importFile.ImportResult = new ImportResult(result, action, errorMsg);
            _progress?.FileImportComplete();
        }

        /// <summary>
        /// The includes load every navigation that CreateProtocolResults reads: vials with their
        /// results, signatures with their users, system results with their items, and the users who
        /// started and stopped each protocol. Without them those collections and users would not be
        /// loaded.
        /// </summary>
        private List<ProtocolResult> LoadProtocolResultsFromDB(List<int> filteredTypeIds, ref ImportAction action, out IEnumerable<RunProtocol> skipped)
        {
            skipped = null;
            try
            {
                // The query runs against the database restored by ImportFromDB and returns
                // untracked entities, so the time zone and field changes made during conversion
                // stay in memory.
                using (var dpContext = new DataProContext(false, false))
                {
                    var allProtocols = dpContext.RunProtocols
                        .Include("RunVials.RunVialResults")
                        .Include("Signatures.User")
                        .Include("SystemResults.SystemResultItems")
                        .Include("StartedByUser")
                        .Include("StoppedByUser")
                        .Where(rp => filteredTypeIds.Contains(rp.ProtocolType_ID.Value)).AsNoTracking().ToList();

                    return CreateProtocolResults(allProtocols, ref action, out skipped);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so ImportFromDB's catch block chooses
                // the message and the partial-import flag.
                Log.Error(this, "Exception in LoadImportDataFromDB()", ex);
                throw;
            }
        }

        private List<AppAudit> LoadAuditsFromDB(ref ImportAction action)
        {
            try
            {
                using (var dpContext = new DataProContext(false, false))
                {
                    // Each audit's signature and its user are included because CreateAppAudits
                    // reads the user's full name and the signature comments.
                    var dp2Audits = dpContext.Audits.Include(a => a.Signature.User).AsNoTracking().ToList();

                    return CreateAppAudits(dp2Audits, ref action);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in LoadAuditFromDB()", ex);
                throw;
            }
        }

        private List<DeviceErrorHistory> LoadDeviceErrorsFromDB(ref ImportAction action)
        {
            try
            {
                using (var dpContext = new DataProContext(false, false))
                {
                    // The User is included for BuildAckUser, and rows without an analyzer serial
                    // number are left out because errors are matched to analyzers by serial
                    // number.
                    var deviceErrors = dpContext.DeviceErrorEvents.Include("User")
                        .Select(a => a)
                        .Where(x => x.AnalyzerSerialNumber != null)
                        .AsNoTracking().ToList();

                    return CreateDeviceErrorHistories(deviceErrors, ref action);
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Exception in LoadAuditTrailsFromDB()", ex);
                throw;
            }
        }

        /// <summary>
        /// Holds one analyzer's serial number together with its raw type string from DataPro 2; the
        /// type is null when the entry comes from an error event.
        /// </summary>
        private class Dp2AnalyzerInfo
        {
            public Dp2AnalyzerInfo(string sn, string type)
            {
                SN = sn;
                Type = type;
            }

            public string SN { get; }

            public string Type { get; }
        }

        private IEnumerable<Dp2AnalyzerInfo> GetDp2AnalyzerInfo(IEnumerable<RunProtocol> protocols)
        {
            // Value tuples compare by their fields, so Distinct keeps one entry for each serial
            // and type pair. For example, three protocols from serial A with type M9 and one from
            // serial A with an empty type give two entries.
            return protocols.Select(rp => (rp.AnalyzerSerialNumber, rp.AnalyzerType)).Distinct().Select(p => new Dp2AnalyzerInfo(p.AnalyzerSerialNumber, p.AnalyzerType));
        }

        private IEnumerable<Dp2AnalyzerInfo> GetDp2AnalyzerInfo(IEnumerable<DeviceErrorEvent> errors)
        {
            // Error events carry no analyzer type, so each distinct serial number gives one entry
            // whose type is null.
            return errors.Select(err => err.AnalyzerSerialNumber).Distinct().Select(sn => new Dp2AnalyzerInfo(sn, default));
        }

        private void SaveDp2Analyzers(IEnumerable<Dp2AnalyzerInfo> dpAnalyzerInfo, AnalyzerType defaultType)
        {
            // One entry is kept for each serial number, choosing the first one with a non-blank
            // type. For example, for serial A with entries (A, null) from an error and (A, "M9e")
            // from a protocol, "M9e" is kept; if none of the entries has a type, the first entry
            // is kept.
            dpAnalyzerInfo = dpAnalyzerInfo.GroupBy(analyzer => analyzer.SN)
                .Select(group => group.FirstOrDefault(i => !string.IsNullOrWhiteSpace(i.Type)) ?? group.First());

            var analyzers = new List<Analyzer>();

            foreach (var analyzer in dpAnalyzerInfo)
            {
                // An unrecognised or missing type string falls back to the caller's default type,
                // and Verified then records that the type was not taken from the data.
                var analyzerType = GetAnalyzerType(analyzer.Type);
                var newAnalyzer = new Analyzer
                {
                    SerialNumber = analyzer.SN,
                    AnalyzerTypeId = (int)(analyzerType ?? defaultType),
                    Verified = analyzerType.HasValue
                };
                analyzers.Add(newAnalyzer);
            }
            // All the analyzers are handed to SaveAnalyzers in one batch through a single HVDS
            // context.
            using (HVDSContext hvdsContext = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true, true))
            {
                SaveAnalyzers(hvdsContext, analyzers);
            }
        }

        /// <summary>
        /// Splits the protocols into unsynchronized ones, which are reported back through skipped,
        /// and synchronized ones. Synchronized protocols that are new or updatable become
        /// ProtocolResults, and existing results are extended with any new DataPro 2 review
        /// signatures.
        /// </summary>
        private List<ProtocolResult> CreateProtocolResults(IEnumerable<RunProtocol> runProtocols, ref ImportAction action, out IEnumerable<RunProtocol> skipped)
        {
            // The ! applies to the bool, so this keeps protocols whose Synchronized is false or
            // null. Where captures the current sequence, so reassigning runProtocols below does
            // not change skipped, which stays deferred and is enumerated again by each caller that
            // reads it.
            skipped = runProtocols.Where(p => !p.Synchronized.GetValueOrDefault() == true);
            if (skipped.Any())
            {
                action |= ImportAction.Duplicates;
            }
            // Still deferred; it is enumerated several times below and works because the callers
            // pass lists, so every pass sees the same objects with the time zone already set.
            runProtocols = runProtocols.Where(p => p.Synchronized.GetValueOrDefault() == true);
            List<ProtocolResult> results = new List<ProtocolResult>();
            // Fetched after SaveDp2Analyzers has run, so it includes the analyzers just registered
            // for this import.
            var dbMSeriesAnalyzers = FetchMSeriesAnalyzers();
            foreach (var runProtocol in runProtocols)
            {
                // The time zone is set on the protocol, its vials and its vial results before any
                // of them is converted into a result.
                runProtocol.TimeZone = _timeZone;
                foreach (RunVial runVial in runProtocol.RunVials)
                {
                    runVial.TimeZone = _timeZone;
                    // This field is deprecated but will not be nulled in the database if it exists.
                    runVial.FastFlushTime = 0;
                    foreach (RunVialResult runVialResult in runVial.RunVialResults)
                    {
                        runVialResult.TimeZone = _timeZone;
                    }
                }
            }

            // New records are looked up first, and only the remaining protocols are checked for
            // being updatable, so no protocol lands in both lists.
            List<RunProtocol> newProtocols = FindNewRecords(runProtocols, dbMSeriesAnalyzers);
            List<RunProtocol> updatableProtocols = FindUpdatableRecords(runProtocols.Except(newProtocols), dbMSeriesAnalyzers);
            var numberUpdatableProtocols = updatableProtocols.Count();
            if (numberUpdatableProtocols > 0)
            {
                Log.Info($"DP2 Import - Found: {updatableProtocols.Count} records to update.");
                action |= ImportAction.Updated;
                DsAuditTrail.Add(DsAuditEvent.ImportFiles, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_ProtocolRecordsUpdated, numberUpdatableProtocols, dbMSeriesAnalyzers.ElementAt(0).AnalyzerTypeEnum.ToString()));
            }
            // Updatable protocols are converted in the same loop as new ones; their existing HVDS
            // result ids are queued for deletion below.
            newProtocols.AddRange(updatableProtocols);
            foreach (var runProtocol in newProtocols)
            {
                // Looked up by serial number only, among the M-series analyzers in HVDS.
                Analyzer dbAnalyzer = dbMSeriesAnalyzers.FirstOrDefault(x => x.SerialNumber == runProtocol.AnalyzerSerialNumber);

                var result = new ProtocolResult
                {
                    ProtocolTypeId = (int)ImportUtilities.ConvertFromDP2ProtocolId(runProtocol.ProtocolType_ID),
                    Name = runProtocol.ProtocolName,
                    StartedDate = runProtocol.StartedDateOffset,
                    CompletedDate = runProtocol.CompletedDateOffset,
                    ImportKey = runProtocol.ImportKey,
                    OrigProtocolTypeId = runProtocol.ProtocolType_ID,
                    ProtocolResultExt = new ProtocolResultExt(),
                    PrecedenceId = (short)ProtocolPrecedenceType.DP2
                };

                // SaveDp2Analyzers registers the analyzers beforehand, so this is reached only
                // when a serial number is still missing from the M-series analyzers.
                if (dbAnalyzer == null)
                {
                    throw new InvalidOperationException("Missing DP2 analyzer in CreateProtocolResults");
                }

                result.AnalyzerId = dbAnalyzer.AnalyzerId;

                // Ids of existing HVDS results for this protocol are queued on the new result, so
                // that saving it deletes them.
                if (runProtocol.ExistingDbProtocolResultIds != null && runProtocol.ExistingDbProtocolResultIds.Count > 0)
                {
                    result.ProtocolResultIdsToDelete.AddRange(runProtocol.ExistingDbProtocolResultIds);
                }

                result.ProtocolResultExt.Fill(runProtocol);

                // Add existing vials if any
                List<VialResult> dbVialResults = new List<VialResult>();
                // The existing HVDS vials are matched by analyzer and import key, where the key of
                // a vial is its start time in Unix seconds.
                dbVialResults.AddRange(FindExistingVialRecords(runProtocol.RunVials, dbAnalyzer?.AnalyzerId));

                // For example, a vial that started 10 seconds after the Unix epoch (UTC) has key
                // 10; if HVDS already holds a vial with key 10 for this analyzer, the vial is
                // updated in place below rather than created again.
                List<long> importKeys = dbVialResults.Select(x => x.ImportKey).ToList();

                // Extract the Vial and Sample Results and create M Series data objects
                foreach (RunVial runVial in runProtocol.RunVials)
                {
                    // Creates new vial results only for run vials without a matching HVDS vial;
                    // when no HVDS vials exist, every run vial is created.
                    if (importKeys.Count == 0 || !importKeys.Contains(runVial.StartedDate.ToUnixTimeSeconds()))
                    {
                        // The sample type and vial mode are converted from DataPro 2 ids using the
                        // protocol's type and id.
                        var vial = new VialResult
                        {
                            Analyzer = result.Analyzer,
                            AnalyzerId = result.AnalyzerId,
                            VialResultExt = new VialResultExt(),
                            SampleTypeId = ImportUtilities.ConvertDp2DeprecatedSampleType(runVial.SampleType_ID, runProtocol.ProtocolType_ID),
                            VialModeId = (int)ImportUtilities.ConvertFromM9ProtocolIdToVialMode(runProtocol.Protocol_ID, runProtocol.ProtocolType_ID)
                        };
                        vial.Fill(runVial);

                        // Extract the runVialResult but DP2 only allows one sample per vial. To keep the procedures the same as for DS2 we will keep is list structure.
                        foreach (RunVialResult runVialResult in runVial.RunVialResults)
                        {
                            var sampleResult = new SampleResult();
                            sampleResult.Fill(runVialResult);
                            vial.SampleResults.Add(sampleResult);
                        }
                        result.VialResults.Add(vial);
                    }
                }

                // This counts the matched HVDS vials, so one updated vial is enough to set Updated
                // and write a vial-update audit entry for this protocol.
                var numberUpdatableVials = importKeys.Count();
                if (numberUpdatableVials > 0)
                {
                    action |= ImportAction.Updated;
                    DsAuditTrail.Add(DsAuditEvent.ImportFiles, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_VialRecordsUpdated, numberUpdatableVials, dbMSeriesAnalyzers.ElementAt(0).AnalyzerTypeEnum.ToString()));

                    // We must update an existing record
                    foreach (VialResult dbVial in dbVialResults)
                    {
                        // The navigation is set only when the analyzer has no id yet; otherwise
                        // the foreign key alone links the vial to its analyzer.
                        dbVial.AnalyzerId = dbAnalyzer.AnalyzerId;
                        dbVial.Analyzer = dbAnalyzer.AnalyzerId == 0 ? dbAnalyzer : null;
                        dbVial.VialResultExt = new VialResultExt();
                        dbVial.VialModeId = (int)ImportUtilities.ConvertFromM9ProtocolIdToVialMode(runProtocol.Protocol_ID, runProtocol.ProtocolType_ID);
                        // Each HVDS vial is refilled from the run vial with the same import key,
                        // and the loop stops at the first match.
                        foreach (RunVial updatedRunVial in runProtocol.RunVials)
                        {
                            if (dbVial.ImportKey == updatedRunVial.StartedDate.ToUnixTimeSeconds())
                            {
                                dbVial.Fill(updatedRunVial);
                                break;
                            }
                        }
                        result.VialResults.Add(dbVial);
                    }
                }

                // Each system result becomes a summary, with one item per result item. Order reads
                // OrderNumber.Value, so an item without an order number throws.
                foreach (SystemResult systemResult in runProtocol.SystemResults)
                {
                    var protocolResultSummary = new ProtocolResultSummary
                    {
                        TestName = systemResult.TestName,
                        CalculationName = systemResult.CalculationName,
                        CalculationType = systemResult.CalculationType
                    };

                    foreach (SystemResultItem systemResultItem in systemResult.SystemResultItems)
                    {
                        protocolResultSummary.ProtocolResultSummaryItems.Add(new ProtocolResultSummaryItem
                        {
                            Description = systemResultItem.Description,
                            Result = systemResultItem.Result,
                            ResultType = systemResultItem.ResultType,
                            Order = systemResultItem.OrderNumber.Value,
                            IsLocalized = true
                        });
                    }
                    result.ProtocolResultSummaries.Add(protocolResultSummary);
                }

                foreach (DpSignature sig in runProtocol.Signatures)
                {
                    result.Signatures.Add(ConvertToDsSignature(sig));
                }

                results.Add(result);
            }

            // Synchronized protocols that are neither new nor updatable and have at least one
            // signature may still have gained review signatures since their last import. This
            // query is deferred and runs in the loop below.
            var protocolIdsWithoutResults = runProtocols.Except(newProtocols).Where(p => p.Signatures.Count > 0);

            // A local function, so it can be called in the loop above its declaration. A null
            // rebuilt timestamp becomes the default value.
            DsSignature ConvertToDsSignature(DpSignature sig)
            {
                return new DsSignature
                {
                    Reason = sig.Reason.ToString(),
                    Comment = sig.Comments,
                    FullName = sig.User?.FullName,
                    Timestamp = UtcParser.RebuildTimestampWithOffset(sig.SignatureDate, _timeZone) ?? default,
                    SourceType = (int)SignatureSource.DataPro2,
                    Action = (int)SignatureActionType.ReviewProtocol
                };
            }

            // Proxy creation is off, so the results loaded here are plain objects that can be
            // added to results and saved through the data service.
            using (HVDSContext hvContext = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false))
            {
                foreach (var runProtocol in protocolIdsWithoutResults)
                {
                    Analyzer dbAnalyzer = dbMSeriesAnalyzers.FirstOrDefault(p => p.SerialNumber == runProtocol.AnalyzerSerialNumber);
                    // Only an HVDS result whose count of DataPro 2 signatures is lower than the
                    // protocol's is loaded. For example, 1 stored against 2 on the device
                    // qualifies, while 2 against 2 does not.
                    var dbProtocolResult = hvContext.ProtocolResults.Include("Signatures").FirstOrDefault(p => p.AnalyzerId == dbAnalyzer.AnalyzerId && p.ImportKey == runProtocol.ImportKey && p.Signatures.Where(s => s.SourceType == (int)SignatureSource.DataPro2).Count() < runProtocol.Signatures.Count);
                    if (dbProtocolResult != null)
                    {
                        var rebuild = false;
                        var addedCount = 0;
                        foreach (var rpSignature in runProtocol.Signatures)
                        {
                            var timestamp = UtcParser.RebuildTimestampWithOffset(rpSignature.SignatureDate, _timeZone) ?? default;
                            // A device signature is added unless a stored signature has the same
                            // rebuilt timestamp, review-protocol action and reason.
                            if (!dbProtocolResult.Signatures.Any(p => p.Timestamp == timestamp && p.Action == (int)SignatureActionType.ReviewProtocol && p.Reason == ((int)rpSignature.Reason).ToString()))
                            {
                                // reasons can change later with another signature, so we always want the newest signature regardless of
                                // the reason
                                dbProtocolResult.Signatures.Add(ConvertToDsSignature(rpSignature));
                                rebuild = true;
                                ++addedCount;
                            }
                        }
                        // The existing result is added to the output only if at least one
                        // signature was added, and the audit entry records how many.
                        if (rebuild)
                        {
                            results.Add(dbProtocolResult);
                            action |= ImportAction.Updated;
                            DsAuditTrail.Add(DsAuditEvent.ImportFiles, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_SignaturesAdded, addedCount, "DataPro 2"));
                        }
                    }
                }
            }

            // Flags are derived by comparing the results with all the synchronized protocols,
            // including signature-only updates.
            action |= GetImportAction(results, runProtocols);
            return results;
        }

        /// <summary>
        /// Turns error events into device error histories: new errors become rows, and acknowledged
        /// errors that are already stored get their acknowledgement fields updated.
        /// </summary>
        private List<DeviceErrorHistory> CreateDeviceErrorHistories(List<DeviceErrorEvent> deviceErrors, ref ImportAction action)
        {
            List<DeviceErrorHistory> results = new List<DeviceErrorHistory>();
            var analyzers = FetchMSeriesAnalyzers();
            foreach (var dpError in deviceErrors)
            {
                // The time zone is set before new records are found and before the offset dates
                // are read.
                dpError.TimeZone = _timeZone;
            }
            // Batched lookup of error events that have no matching HVDS row for their analyzer.
            var newErrors = FindNewRecords(deviceErrors, analyzers);

            foreach (var dpError in newErrors)
            {
                Analyzer analyzer = analyzers.FirstOrDefault(p => p.SerialNumber == dpError.AnalyzerSerialNumber);

                // New errors without an event date are dropped and produce no history row.
                if (dpError.EventDate.HasValue)
                {
                    results.Add(new DeviceErrorHistory
                    {
                        EventDate = dpError.EventDateOffset,
                        ErrorCode = dpError.ErrorCode,
                        Severity = dpError.Severity,
                        AcknowledgedDate = dpError.AcknowledgedDateOffset,
                        AcknowledgedBy = BuildAckUser(dpError),
                        TaskName = dpError.TaskName,
                        FileName = dpError.FileName,
                        LineNumber = dpError.LineNumber,
                        Module = dpError.Module,
                        AnalyzerId = analyzer == null ? throw new InvalidOperationException("Missing DP2 analyzer in CreateDeviceErrorHistories") : analyzer.AnalyzerId
                    });
                }
            }

            // check the updatable errors:
            foreach (var group in deviceErrors.Except(newErrors).Where(p => p.IsAcknowledged).GroupBy(p => p.AnalyzerSerialNumber))
            {
                // The remaining acknowledged errors are grouped by serial number, because HVDS
                // rows are looked up per analyzer id.
                var updateCount = 0;
                Analyzer analyzer = analyzers.FirstOrDefault(p => p.SerialNumber == group.Key);
                // Batch splits a group into chunks of at most 1000, so 2500 errors, for example,
                // are queried as 1000, 1000 and 500.
                foreach (var batch in group.Batch(1000))
                {
                    foreach (var item in DeviceErrorDataService.FindUpdatedRecords(batch, analyzer.AnalyzerId))
                    {
                        // Each returned row is matched to its event by the timestamp rounded by
                        // RoundTimestamp(0) and by error code. First throws if no event in the
                        // batch matches.
                        var dpError = batch.Where(x => item.EventDate == (x.TimeStamp?.RoundTimestamp(0)) && item.ErrorCode == x.ErrorCode).First();
                        item.AcknowledgedDate = dpError.AcknowledgedDateOffset;
                        item.AcknowledgedBy = BuildAckUser(dpError);

                        results.Add(item);
                        updateCount++;
                    }
                }

                // One audit entry per analyzer, naming its type and serial number, and only when
                // rows were updated.
                if (updateCount > 0)
                {
                    DsAuditTrail.Add(DsAuditEvent.ImportFiles, ActiveSettings.Instance.CurrentUser, string.Format(DsResources.Audit_ErrorRecordsUpdated, updateCount, analyzer.AnalyzerType + "(" + analyzer.SerialNumber + ")"));
                }
            }

            // The analyzer's own acknowledger text wins. Otherwise the user's name parts are
            // joined with single spaces and trimmed at the ends only, so first name F with no
            // middle initial and last name L gives "F  L", and no user gives an empty string.
            string BuildAckUser(DeviceErrorEvent dpError)
            {
                if (!string.IsNullOrWhiteSpace(dpError.AnalyzerAckBy))
                {
                    return dpError.AnalyzerAckBy;
                }

                return (dpError.User?.FirstName + " " + dpError.User?.MiddleInitial + " " + dpError.User?.LastName).Trim();
            }

            // Flags are derived from all the converted and updated rows compared with every error
            // event passed in.
            action |= GetImportAction(results, deviceErrors);
            return results;
        }

        /// <summary>
        /// The loop variable is an Audit despite its name; the time zone is set on each audit
        /// before its EntryDateOffset is read below.
        /// </summary>
        private List<AppAudit> CreateAppAudits(List<Audit> audits, ref ImportAction action)
        {
            foreach (var runProtocol in audits)
            {
                runProtocol.TimeZone = _timeZone;
            }

            // Only audits that FindNewDp2Audits reports as new are converted. A missing signature
            // or user gives an empty name, and Audit_ID is kept as OrigKeyId.
            var results = AuditDataService.FindNewDp2Audits(audits).Select(dpAudit =>
                            new AppAudit
                            {
                                AppTypeId = (int)AppType.DataPro2,
                                ActionId = dpAudit.Action,
                                FullName = dpAudit.Signature?.User?.FullName ?? string.Empty,
                                OldValue = dpAudit.OldValue,
                                NewValue = dpAudit.NewValue,
                                Timestamp = dpAudit.EntryDateOffset,
                                Details = dpAudit.Details,
                                AnalyzerSN = dpAudit.AnalyzerSerialNumber,
                                OrigKeyId = dpAudit.Audit_ID,
                                Comments = dpAudit.Signature?.Comments
                            }).ToList();

            // The flags compare the new app audits with all the audits passed in.
            action |= GetImportAction(results, audits);
            return results;
        }

        /// <summary>
        /// Get existing Analyzers to find which results are "new"
        /// </summary>
        /// <param name="runProtocols"></param>
        /// <param name="dbMSeriesAnalyzers"></param>
        /// <returns>List of "new" results</returns>
        private List<RunProtocol> FindNewRecords(IEnumerable<RunProtocol> runProtocols, IEnumerable<Analyzer> dbMSeriesAnalyzers)
        {
            // Protocols are grouped by analyzer type and serial number. When a serial number has
            // no HVDS analyzer, the lookup is passed a null analyzer id, and each query covers at
            // most 1000 protocols.
            List<RunProtocol> newRecords = new List<RunProtocol>();
            foreach (var g in runProtocols.GroupBy(rp => new { rp.AnalyzerType, rp.AnalyzerSerialNumber }).Select(g => new { g.Key.AnalyzerType, g.Key.AnalyzerSerialNumber, RunProtocols = g.ToList() }))
            {
                var analyzer = dbMSeriesAnalyzers.FirstOrDefault(x => x.SerialNumber == g.AnalyzerSerialNumber);
                // Have to do it this way. We can't know what analyzers the records reference. Add them all and 
                // let the foreign key constraint handle this
                foreach (var batch in g.RunProtocols.AsEnumerable().Batch(1000))
                {
                    newRecords.AddRange(ProtocolDataService.FindNewProtocolRecords(batch, analyzer?.AnalyzerId));
                }
            }

            return newRecords;
        }

        /// <summary>
        /// Get existing Analyzers to find which results need to be updated
        /// </summary>
        /// <param name="runProtocols"></param>
        /// <param name="dbMSeriesAnalyzers"></param>
        /// <returns></returns>
        private List<RunProtocol> FindUpdatableRecords(IEnumerable<RunProtocol> runProtocols, List<Analyzer> dbMSeriesAnalyzers)
        {
            List<RunProtocol> newRecords = new List<RunProtocol>();
            // Uses the same grouping and batching as FindNewRecords but collects updatable
            // protocols, passing DataPro 2 precedence to the lookup; the list's name is reused
            // from there.
            foreach (var g in runProtocols.GroupBy(rp => new { rp.AnalyzerType, rp.AnalyzerSerialNumber }).Select(g => new { g.Key.AnalyzerType, g.Key.AnalyzerSerialNumber, RunProtocols = g.ToList() }))
            {
                var analyzer = dbMSeriesAnalyzers.FirstOrDefault(x => x.SerialNumber == g.AnalyzerSerialNumber);
                // Have to do it this way. We can't know what analyzers the records reference. Add them all and 
                // let the foreign key constraint handle this
                foreach (var batch in g.RunProtocols.AsEnumerable().Batch(1000))
                {
                    newRecords.AddRange(ProtocolDataService.FindUpdatableProtocolRecords(batch, analyzer?.AnalyzerId, ProtocolPrecedenceType.DP2));
                }
            }
            return newRecords;
        }

        private List<VialResult> FindExistingVialRecords(IEnumerable<RunVial> items, int? analyzerId)
        {
            try
            {
                // A null id compares as false here, so HVDS is queried only for a positive
                // analyzer id; any other id returns null.
                if (analyzerId > 0)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false))
                    {
                        // The query matches import keys computed the same way as in
                        // CreateProtocolResults, the vial start time in Unix seconds.
                        var importKeys = items.Select(x => x.StartedDate.ToUnixTimeSeconds()).ToList();
                        return ctx.VialResults.Where(vr => vr.AnalyzerId == analyzerId && importKeys.Contains(vr.ImportKey)).Select(vr => vr).ToList();
                    }
                }
                return null;
            }
            catch
            {
                // The fetch failure is recorded through AppErrorDataService before the exception
                // is rethrown to the caller.
                AppErrorDataService.LogFetchListError("RunVial", DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Get existing Analyzers to find which device errors are "new"
        /// </summary>
        /// <param name="deviceErrors"></param>
        /// <param name="dbMSeriesAnalyzers"></param>
        /// <returns>List of "new" errors</returns>
        private List<DeviceErrorEvent> FindNewRecords(List<DeviceErrorEvent> deviceErrors, List<Analyzer> dbMSeriesAnalyzers)
        {
            List<DeviceErrorEvent> newRecords = new List<DeviceErrorEvent>();
            // Device errors are grouped by serial number only and looked up in batches of at most
            // 1000, with a null analyzer id when the serial number has no HVDS analyzer.
            foreach (var g in deviceErrors.GroupBy(rp => rp.AnalyzerSerialNumber).Select(g => new { AnalyzerSerialNumber = g.Key, DeviceErrors = g.ToList() }))
            {
                var analyzer = dbMSeriesAnalyzers.FirstOrDefault(x => x.SerialNumber == g.AnalyzerSerialNumber);
                // Have to do it this way. We can't know what analyzers the records reference. Add them all and
                // let the foreign key constraint handle this
                foreach (var batch in g.DeviceErrors.AsEnumerable().Batch(1000))
                {
                    newRecords.AddRange(DeviceErrorDataService.FindNewRecords(batch, analyzer?.AnalyzerId));
                }
            }

            return newRecords;
        }

        private void AddSkippedUnsynchronizedAudit(ImportFile importFile, IEnumerable<RunProtocol> skipped)
        {
            // Writes at most one audit entry per call: the file path on the first line, then one
            // line per skipped protocol with its start time, analyzer serial number and name. No
            // user is attached to the entry.
            if (skipped != null && skipped.Any())
            {
                var protocols = skipped.Select(p => $"{DateFormatter.ToTimestamp(p.StartedDate, "---")} [{p.AnalyzerSerialNumber}] {p.ProtocolName}");
                var msg = importFile.FilePath + "\n" + string.Join("\n", protocols);
                DsAuditTrail.Add(DsAuditEvent.SkippedUnsynchronized, null, msg);
            }
        }

        private List<Analyzer> FetchMSeriesAnalyzers()
        {
            // Reads every analyzer from HVDS and keeps the M-series family. It is fetched again on
            // each call, so analyzers saved earlier in the same import are included.
            var dbAnalyzers = AnalyzerDataService.FetchAllHvdsdbAnalyzers().Where(p => p.AnalyzerTypeEnum.Family() == AnalyzerFamily.MSeries).ToList();
            return dbAnalyzers;
        }

        private List<int> CreateProtocolTypesFilter(ImportDataType selectedDataTypes)
        {
            // Maps the selected flags to protocol type ids; All adds all four. For example,
            // Data_History with Calibration_History gives [User, Calibration]. Callers use it only
            // when protocols are selected, so User is always in the list.
            List<int> filteredTypeIds = new List<int>();

            if (selectedDataTypes.HasAnyFlag(ImportDataType.Data_History | ImportDataType.All))
            {
                filteredTypeIds.Add((int)Objects.Data.Constants.ProtocolType.User);
            }

            if (selectedDataTypes.HasAnyFlag(ImportDataType.Calibration_History | ImportDataType.All))
            {
                filteredTypeIds.Add((int)Objects.Data.Constants.ProtocolType.Calibration);
            }

            if (selectedDataTypes.HasAnyFlag(ImportDataType.Verification_History | ImportDataType.All))
            {
                filteredTypeIds.Add((int)Objects.Data.Constants.ProtocolType.Verification);
            }

            if (selectedDataTypes.HasAnyFlag(ImportDataType.Validation_History | ImportDataType.All))
            {
                filteredTypeIds.Add((int)Objects.Data.Constants.ProtocolType.Validation);
            }

            return filteredTypeIds;
        }

        private static AnalyzerType? GetAnalyzerType(string typeString)
        {
            // Trims the string and matches it case-insensitively on the letters: "m9" or " M9 "
            // gives M9, and "M9e" gives M9e. Blank or unrecognised strings give null, which
            // SaveDp2Analyzers replaces with the default type.
            typeString = typeString?.Trim();
            AnalyzerType? value = default;

            if (!string.IsNullOrWhiteSpace(typeString))
            {
                if (Regex.IsMatch(typeString, @"^(M|m)9$"))
                {
                    value = AnalyzerType.M9;
                }
                else if (Regex.IsMatch(typeString, @"^(M|m)9(E|e)$"))
                {
                    value = AnalyzerType.M9e;
                }
                else if (Regex.IsMatch(typeString, @"^(M|m)5310"))
                {
                    // That pattern has no end anchor, so any string that begins with M5310 or
                    // m5310 maps to M5310C.
                    value = AnalyzerType.M5310C;
                }
            }

            return value;
        }

        /// <summary>
        /// Reads every schema release number from the restored DataPro database and checks the
        /// highest one that parses against the expected version.
        /// </summary>
        private bool IsSchemaValid()
        {
            try
            {
                using (var dpContext = new DataProContext(false, false))
                {
                    var query = from log in dpContext.SchemaChangeLogs
                                select log.SchemaReleaseNumber;

                    // The highest release number in the change log, compared as an integer (so 34
                    // beats 9), must equal the expected version exactly. Entries that do not parse
                    // are passed over; a newer or older schema, or none that parses, is rejected.
                    return query.ToList().Select(r => int.TryParse(r, out int version) ? version : (int?)null).Max() == EXPECTED_SCHEMA_VERSION_AFTER_UPGRADE;
                }
            }
            catch (Exception e)
            {
                // Any failure while reading the change log, such as a missing table, is logged and
                // treated as an invalid schema, so ImportFromDB reports the invalid-schema result.
                Log.Error(this, "Exception in IsDP2SchemaValid()", e);
                return false;
            }
        }
    }
}
