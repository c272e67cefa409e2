/*
 * Reads and writes device error history rows through a database context from DataServiceUtil.
 * Imports normally run the FindNewRecords overloads to drop records already stored for an
 * analyzer, and FindUpdatedRecords to find stored unacknowledged rows that the import now reports
 * as acknowledged. SaveDeviceErrors then creates or updates analyzers before bulk saving the rows
 * in batches, reporting progress per batch. Every method that opens a context logs failures
 * through AppErrorDataService and Log and then rethrows the original exception.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Services.Sql;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Only FetchDeviceErrorHistory reads the DataSourceType chosen in the constructor; the static
    /// members hard-code DataSourceType.HvdsDb.
    /// </summary>
    public class DeviceErrorDataService : DataServiceBase
    {
        #region Members

        /// <summary>
        /// Batch size on writing errors to database.
        /// </summary>
        private const int BATCH_SIZE = 5000;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor that allows specifying which database should be used.
        /// </summary>
        public DeviceErrorDataService(DataSourceType sourceType = DataSourceType.HvdsDb) : base(sourceType) { }

        #endregion

        #region Fetch

        /// <summary>
        /// Fetches device error history by ID. This includes analyzer data.
        /// </summary>
        public DeviceErrorHistory FetchDeviceErrorHistory(int deviceErrorHistoryId)
        {
            try
            {
                // The context is disposed on return, so the Include path loads the analyzer, its
                // histories and their location, site and region up front; AsNoTracking returns
                // detached entities. No match gives null, and more than one match makes
                // SingleOrDefault throw into the catch.
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType))
                {
                    return ctx.DeviceErrorHistories
                        .Include("Analyzer.AnalyzerHistories.Location.Site.Region")
                        .AsNoTracking()
                        .SingleOrDefault(p => p.DeviceErrorHistoryId == deviceErrorHistoryId);
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("DeviceErrorHistory", DataSourceType);
                Log.Error("Error fetching device error history by ID.", ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// DateTimeOffset.DateTime drops the offset, so the comparison uses each value's clock
        /// reading only.
        /// </summary>
        private static bool SameTimeStamp(DateTimeOffset existingTimeStamp, DateTimeOffset importTimeStamp)
        {
            bool matches = false;

            // ticks won't match due to differences in milliseconds that 
            // aren't stored in database.  Converting to unix timestamp
            // only gives precision to seconds.
            var existingUnixTimeStamp = existingTimeStamp.DateTime.ToUnixTimeSeconds();
            var importUnixTimestamp = importTimeStamp.DateTime.ToUnixTimeSeconds();
            if (importUnixTimestamp == existingUnixTimeStamp) { matches = true; }
            return matches;
        }

        /// <summary>
        /// Returns records whose timestamp does not exist in the database for the analyzer.
        /// </summary>
        public static IEnumerable<M500ErrorHistoryRecord> FindNewRecords(IEnumerable<M500ErrorHistoryRecord> importResults, int? analyzerId)
        {
            try
            {
                // A null analyzerId makes the lifted comparison false, so null, zero and negative
                // IDs all skip the lookup and return every import record.
                if (analyzerId > 0)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        // pull preexisting items with same ErrorDate (as those trimmed to seconds).
                        var timestamps = importResults.Where(x => x.TimeStamp.HasValue).Select(x => x.TimeStamp?.RoundTimestamp(0)).ToList();
                        // The in-memory timestamps list becomes an IN filter in SQL, and only
                        // EventDate is fetched for each stored row.
                        var existingItems = ctx.DeviceErrorHistories.AsNoTracking().Where(vr => vr.AnalyzerId == analyzerId.Value &&
                            timestamps.Contains(vr.EventDate.Value)).Select(vr => vr.EventDate).ToList();

                        // now check against those that exist
                        var recordsToInsert = importResults.Where(x => !existingItems.Contains(x.TimeStamp?.RoundTimestamp(0)));
                        return recordsToInsert;
                    }
                }
                else
                {
                    return importResults;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("DeviceErrorHistory", DataSourceType.HvdsDb);
                Log.Error("Error fetching device error history list.", ex);
                throw;
            }
        }

        /// <summary>
        /// Returns stored rows for the analyzer with no AcknowledgedDate whose EventDate and
        /// ErrorCode equal those of an acknowledged, timestamped import record. Dates are compared
        /// for exact equality after RoundTimestamp(0), not with SameTimeStamp.
        /// </summary>
        public static IEnumerable<DeviceErrorHistory> FindUpdatedRecords<T>(IEnumerable<T> items, int analyzerId) where T: ITimeImportRecord, IErrorImportRecord
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false))
                {
                    var keys = items.Where(x => x.TimeStamp.HasValue && x.IsAcknowledged).Select(x =>
                        new
                        {
                            EventDate = x.TimeStamp?.RoundTimestamp(0),
                            EventCode = x.ErrorCode
                        }).ToList();

                    var analyzerPredicate = PredicateBuilder.New<DeviceErrorHistory>();
                    // And on a fresh starter simply begins the expression with this condition.
                    analyzerPredicate = analyzerPredicate.And(error => error.AnalyzerId == analyzerId && error.AcknowledgedDate == null);

                    var keyPredicate = PredicateBuilder.New<DeviceErrorHistory>();
                    foreach (var key in keys)
                    {
                        // Each acknowledged key adds one OR clause, so the SQL grows with the
                        // number of acknowledged imports; the lambda captures this iteration's
                        // key.
                        keyPredicate = keyPredicate.Or(error => error.EventDate == key.EventDate && error.ErrorCode == key.EventCode);
                    }
                    analyzerPredicate = analyzerPredicate.And(keyPredicate);

                    // With proxy creation off and no tracking, the returned rows are plain
                    // detached objects that callers can change and save elsewhere.
                    var updatedRecords = ctx.DeviceErrorHistories.AsNoTracking().Where(analyzerPredicate).ToList();

                    return updatedRecords;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("DeviceErrorHistory", DataSourceType.HvdsDb);
                Log.Error("Error fetching device error history list.", ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike the other overload, this one also requires a matching error code and compares
        /// times per second with SameTimeStamp rather than through SQL equality.
        /// </summary>
        public static IEnumerable<T> FindNewRecords<T>(IEnumerable<T> items, int? analyzerId) where T : ITimeImportRecord, IErrorImportRecord
        {
            try
            {
                if (analyzerId > 0)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        // Records without a timestamp are not used to build the filter.
                        var keys = items.Where(x => x.TimeStamp.HasValue ).Select(x => 
                            new { 
                                EventDate = x.TimeStamp?.RoundTimestamp(0),
                                EventCode = x.ErrorCode
                            }).ToList();

                        var analyzerPredicate = PredicateBuilder.New<DeviceErrorHistory>();
                        analyzerPredicate = analyzerPredicate.And(error => error.AnalyzerId == analyzerId);

                        var keyPredicate = PredicateBuilder.New<DeviceErrorHistory>();
                        foreach (var key in keys)
                        {
                            // The SQL filter narrows only by error code; time matching happens in
                            // memory below, because per-second comparison through SameTimeStamp
                            // cannot run in the query.
                            keyPredicate = keyPredicate.Or(error => error.ErrorCode == key.EventCode);
                        }
                        analyzerPredicate = analyzerPredicate.And(keyPredicate);
                        var queryResults = ctx.DeviceErrorHistories.AsNoTracking().Where(analyzerPredicate);
                        
                        // Only date and code are read, which keeps the rows pulled into memory
                        // small.
                        var existingKeys = queryResults.Select(error => new {
                            error.EventDate, 
                            EventCode = error.ErrorCode
                        }).ToList();

                        // Stored event dates and import timestamps are compared to the whole
                        // second, so an import entry matches a stored row with the same error code
                        // whose date falls in the same second. An entry without a timestamp counts
                        // as new.
                        var recordsToInsert = items.Where(x => !x.TimeStamp.HasValue || !existingKeys.Any(t =>
                            SameTimeStamp(t.EventDate.Value, x.TimeStamp.Value) &&
                            t.EventCode == x.ErrorCode)).ToList();
                        // The result is materialized with ToList, so it is computed once before
                        // the context is disposed.
                        return recordsToInsert;
                    }
                }
                else
                {
                    // Null or non-positive IDs return the input unfiltered, as in the other
                    // overload.
                    return items;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError("DeviceErrorHistory", DataSourceType.HvdsDb);
                Log.Error("Error fetching device error history list.", ex);
                throw;
            }
        }
        #endregion

        #region AddOrUpdate

        /// <summary>
        /// Saves a list of device error records to the database.
        /// </summary>
        public static void SaveDeviceErrors(List<DeviceErrorHistory> deviceErrors, IProgress<ProgressData> progress = null)
        {
            // An empty list returns at once, with no analyzer work and no progress report.
            if (deviceErrors.Count > 0)
            {
                LogTimer logTimer = null;

                try
                {
                    // first update analyzer records if we are importing analyzers
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        // Rows whose AnalyzerId is still 0 carry an Analyzer object that may not
                        // exist yet; saving these first lets the loop below copy each analyzer's
                        // key onto its errors.
                        var analyzers = deviceErrors.Where(p => p.AnalyzerId == 0).Select(p => p.Analyzer);
                        AnalyzerDataService.CreateAndUpdateAnalyzers(ctx, analyzers);
                    }

                    // For example, 12,000 errors give 12000 / 5000 + 1 = 3, matching batches of
                    // 5000, 5000 and 2000.
                    var numberOfBatches = (deviceErrors.Count / BATCH_SIZE)+1;
                    var progressCnt = 0;

                    // save the records in a database context and report progress
                    if (progress != null)
                    {
                        // The first report sets the total and a count of zero; later reports carry
                        // only the running count.
                        progress.Report(new ProgressData(progressCnt, message: DsResources.Progress_SavingDeviceErrors,
                            totalActions: numberOfBatches));
                    }

                    logTimer = new LogTimer($"Saving {deviceErrors.Count} device errors");

                    foreach (var batch in deviceErrors.Batch(BATCH_SIZE))
                    {
                        // assign entity keys to imports via lookup tables
                        foreach (var deviceErrorHistory in batch)
                        {
                            // Where a row has an Analyzer, its AnalyzerId replaces the row's own;
                            // rows without one keep their existing value.
                            deviceErrorHistory.AnalyzerId = deviceErrorHistory.Analyzer?.AnalyzerId ?? deviceErrorHistory.AnalyzerId;
                        }

                        // A false result is turned into an exception so that the catch below logs
                        // and rethrows it like any other failure.
                        if (!DseDatabaseService.BulkInsertOrUpdate(DataSourceType.HvdsDb, batch, updateIdentityKeys: false, 
                                options: SqlBulkCopyOptions.Default))
                        {
                            throw new Exception("Error saving import records.");
                        }

                        if (progress != null)
                        {
                            // The pre-increment makes the reports run 1 through the number of
                            // batches.
                            progress.Report(new ProgressData(++progressCnt));
                        }
                    }

                    logTimer.Stop("Finished saving device errors");
                }
                catch (Exception ex)
                {
                    // logTimer is still null if the failure came during the analyzer step, before
                    // the timer was created.
                    logTimer?.Stop();
                    AppErrorDataService.LogAddOrUpdateError("DeviceErrorHistory");
                    Log.Error("Error saving device error history.", ex);
                    throw;
                }
            }
        }

        #endregion
    }
}
