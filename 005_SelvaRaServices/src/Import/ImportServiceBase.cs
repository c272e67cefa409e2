using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataAccess;

namespace SelvaRa.Services.Import
{
    public abstract class ImportServiceBase : IImportService
    {
        protected ImportProgress _progress;
        protected CancellationToken _token;
        protected TimeZoneInfo _timeZone;

        public abstract bool Import(List<ImportFile> importFiles, TimeZoneInfo timeZone, ImportDataType selectedDataTypes);

        public ImportServiceBase()
        {
        }

        /// <summary>
        /// For loop over a list of <see cref="ImportFile"/>. Before executing the specified action, the analyzer will be verified.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="token"></param>
        /// <param name="action"></param>
        protected void ForEachImportFile(IEnumerable<ImportFile> list, CancellationToken token, Action<ImportFile> action)
        {
            foreach (ImportFile file in list)
            {
                // After cancellation the loop keeps iterating but skips every remaining file, so
                // no analyzer is registered and no action runs for them.
                if (token.IsCancellationRequested) continue;

                // Files with a blank serial number skip analyzer registration but still reach the
                // action.
                if (!string.IsNullOrWhiteSpace(file.AnalyzerSerialNumber))
                {
                    // The returned analyzer is discarded; this call only ensures the record exists
                    // or is upgraded before the action runs. A licence shortage is rethrown and
                    // ends the loop.
                    CreateOrFetchAnalyzer(file.AnalyzerSerialNumber, file.AnalyzerType, file.HasKnownAnalyzerType);
                }

                DataProcessingService.UpdateProcessActivity(DataProcessingType.Import);
                action(file);
            }
        }

        public void SetProgressIndicator(ImportProgress progress, CancellationToken token)
        {
            _progress = progress;
            _token = token;
        }

        #region Import action
        
        /// <summary>
        /// Gets the <see cref="ImportAction"/>
        /// </summary>
        /// <param name="recordsToSave">The records determined to be new or possible updates.</param>
        /// <param name="importRecords">The new models being sent to the database for appending/updating.</param>
        /// <returns></returns>
        protected ImportAction GetImportAction(IEnumerable<ObjectBase> recordsToSave, IEnumerable<object> importRecords)
        {
            // Callers of this overload only need the action, so the update count is dropped.
            int unused = 0;
            return GetImportAction(recordsToSave, importRecords, out unused);
        }

        /// <summary>
        /// Gets the <see cref="ImportAction"/>
        /// </summary>
        /// <param name="recordsToSave">The records determined to be new or possible updates.</param>
        /// <param name="importRecords">The new models being sent to the database for appending/updating.</param>
        /// <param name="updateCount">The number of records being sent to the database for update. (out)</param>
        /// <returns></returns>
        protected ImportAction GetImportAction(IEnumerable<ObjectBase> recordsToSave, IEnumerable<object> importRecords, out int updateCount)
        {
            var importCount = importRecords.Count();
            var saveCount = recordsToSave.Count();
            var newCount = recordsToSave.Where(p => p.IsNew).Count();
            // Any record to save that is not new is counted as an update attempt.
            var updateAttempt = saveCount - newCount;

            updateCount = updateAttempt;
            ImportAction result = ImportAction.Empty;
            // No imported records always gives NoData even if some are queued for saving; none
            // queued gives NotSaved.
            if (importCount == 0)
            {
                result = ImportAction.Empty;
            }
            else if (saveCount == 0)
            {
                result = ImportAction.Duplicates;
            }
            else
            {
                if (newCount > 0)
                {
                    result = result.SetFlags(ImportAction.Added);
                }

                if (updateAttempt > 0)
                {
                    result = result.SetFlags(ImportAction.Updated);
                }

                // NotSaved is added beside Create or Update when some imported records were not
                // queued.
                if (saveCount < importCount)
                {
                    result = result.SetFlags(ImportAction.Duplicates);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the <see cref="ImportAction"/>
        /// </summary>
        /// <param name="recordsToSave">The records determined to be new or possible updates.</param>
        /// <param name="importRecords">The new models being sent to the database for appending/updating.</param>
        /// <param name="skipCount">The number of records being skipped from being sent to the database based on some validation.</param>
        /// <returns></returns>
        protected ImportAction GetImportAction(IEnumerable<ObjectBase> recordsToSave, IEnumerable<object> importRecords, int skipCount)
        {
            var importCount = importRecords.Count();
            var saveCount = recordsToSave.Count();
            var newCount = recordsToSave.Where(p => p.IsNew).Count();
            var updateAttempt = saveCount - newCount;

            // Unlike the other overload, this one reports no update count.
            ImportAction result = ImportAction.Empty;
            if (importCount == 0)
            {
                result = ImportAction.Empty;
            }
            else if (saveCount == 0)
            {
                result = ImportAction.Duplicates;
            }
            else
            {
                if (newCount > 0)
                {
                    result = result.SetFlags(ImportAction.Added);
                }

                if (updateAttempt > 0)
                {
                    result = result.SetFlags(ImportAction.Updated);
                }

                // Skipped records count as handled, so 5 imported, 3 saved and 2 skipped adds no
                // NotSaved flag, while 1 skipped would add it.
                if (saveCount + skipCount < importCount)
                {
                    result = result.SetFlags(ImportAction.Duplicates);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks or "fails" the import if the token has been cancelled.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="success"></param>
        /// <returns></returns>
        protected bool CheckCanContinue(ref ImportAction action, ref bool success)
        {
            bool isCancelled = _token.IsCancellationRequested;
            if (isCancelled)
            {
                action = action | ImportAction.Canceled;
                success = false;
            }
            return !isCancelled;
        }

        /// <summary>
        /// Sets the <see cref="ImportFile"/>' result.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="success"></param>
        /// <param name="action"></param>
        /// <param name="error"></param>
        protected void SetResult(ImportFile file, bool success, ImportAction action, string error)
        {
            // Each call replaces any earlier result on the file.
            file.ImportResult = new ImportResult(success, action, error);
        }
        #endregion

        /// <summary>
        /// Creates or fetches an analyzer from the database.
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="type"></param>
        /// <param name="isVerfiedType"></param>
        /// <returns></returns>
        protected Analyzer CreateOrFetchAnalyzer(string serialNumber, AnalyzerType type, bool isVerfiedType = false)
        {
            try
            {
                // Unknown and Any are not concrete types, so no analyzer is saved and null is
                // returned for them.
                if (type != AnalyzerType.None && type != AnalyzerType.Dynamic)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        var newOrModified = new Analyzer()
                        {
                            AnalyzerTypeId = (int)type,
                            SerialNumber = serialNumber,
                            Verified = isVerfiedType
                        };

                        SaveAnalyzers(ctx, new List<Analyzer>() { newOrModified });
                        // The fetch reuses the same context so it sees the row just saved.
                        return new AnalyzerDataService(DataSourceType.HvdsDb).FetchAnalyzer(ctx, serialNumber, type);
                    }
                }
            }
            catch (AnalyzerLicenseException licEx)
            {
                Log.Error(null, $"Not enough analyzer licenses. ({licEx.AdditionalLicensesRequired})", licEx);
                throw;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError(nameof(Analyzer), DataSourceType.HvdsDb);
                Log.Error($"Failed to fetch analyzer by id.", ex);
            }
            return null;
        }

        internal void SaveAnalyzers(HVDSContext ctx, List<Analyzer> analyzers)
        {
            List<Analyzer> newOrModified = new List<Analyzer>();
            foreach(var analyzer in analyzers)
            {
                // The lookup matches on serial number within the whole type family, not the exact
                // type, so a stored analyzer of a sibling type is found and updated rather than
                // duplicated.
                var types = analyzer.AnalyzerTypeEnum.Family().FamilyTypes().Cast<int>().ToArray();
                // When nothing matches, the incoming object itself becomes the item, so IsNew is
                // read from it and it is queued for insert.
                Analyzer item = ctx.Analyzers.FirstOrDefault(db => db.SerialNumber == analyzer.SerialNumber && types.Contains(db.AnalyzerTypeId)) ?? analyzer;
                if (item.IsNew)
                {
                    newOrModified.Add(item);
                }
                else if(!item.Verified && analyzer.Verified)
                {
                    AnalyzerType davoTypeEnum = item.AnalyzerTypeEnum;
                    AnalyzerType analyzerTypeEnum = analyzer.AnalyzerTypeEnum;
                    // The audit records the old and new type names and is added only when the type
                    // actually changes; a verification that keeps the same type is saved without
                    // an audit entry.
                    if (davoTypeEnum != analyzerTypeEnum)
                    {
                        // old = which is it out of 3 davo types
                        // new = what was evaluated from import
                        var audit = DsAuditTrail.Create(DsAuditEvent.CorrectedAnalyzerType, null, null, davoTypeEnum.GetName(), analyzerTypeEnum.GetName());
                        ctx.AppAudits.Add(audit);
                    }
                    item.AnalyzerTypeId = analyzer.AnalyzerTypeId; 
                    item.Verified = true;
                    newOrModified.Add(item);
                }
            }

            AnalyzerDataService.CreateAndUpdateAnalyzers(ctx, newOrModified);
        }
    }
}
