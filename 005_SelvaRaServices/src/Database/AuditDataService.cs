/*
 * Works out which incoming audit records are not yet stored and bulk-saves audit batches. Each
 * Find method opens a no-tracking context and builds OR predicates in batches with
 * PredicateBuilder to pull candidate rows' key columns into memory. It then filters the import
 * records with LINQ to Objects, comparing timestamps at whole-second level through SameTimeStamp.
 * The save methods write in BATCH_SIZE chunks through DseDatabaseService.BulkInsertOrUpdate,
 * report progress and time the run with LogTimer. SaveAppAudits and SaveAppAudit can raise
 * EventBus.OnDsAuditTrailUpdated after a successful write.
 */
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.DataPro;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Sql;
using LinqKit;
using SqlBulkTools;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;

namespace SelvaRa.Services.Database
{
    public class AuditDataService : DataServiceBase
    {
        /// <summary>
        /// Chunk size for the bulk saves; it also sets the progress total, so 12000 audits give
        /// 12000 / 5000 + 1 = 3 steps.
        /// </summary>
        private const int BATCH_SIZE = 5000;

        /// <summary>
        /// The source type goes to the base class, whose CreateContext is what the instance fetch
        /// methods use.
        /// </summary>
        public AuditDataService(DataSourceType sourceType = DataSourceType.HvdsDb)
            : base(sourceType)
        {
        }

        /// <summary>
        /// The returned sequence is deferred: importRecords is enumerated again when the caller
        /// iterates it. That filter reads only the in-memory existingKeys list, not the disposed
        /// context.
        /// </summary>
        public static IEnumerable<AppAudit> FindNewAppAudits(IEnumerable<AppAudit> importRecords)
        {
            using (var context = DataServiceUtil.CreateHvContext(autoDetectChangesEnabled: false))
            {
                var importKeys = importRecords.Select(x => new
                {
                    x.AppTypeId,
                    x.Timestamp,
                    x.ActionId,
                    x.OrigKeyId,
                    x.AppAuditId
                }).ToList();

                // Each batch of 250 keeps the OR chain, and so the SQL statement, within a bounded
                // size per query.
                var existingRecords = importKeys.Batch(250).SelectMany(keyBatch =>
                {
                    var predicate = PredicateBuilder.New<AppAudit>();

                    foreach (var importKey in keyBatch)
                    {
                        // A stored row is a candidate when app type and action match and either
                        // the import's nonzero OrigKeyId equals the stored OrigKeyId, or, for app
                        // type 3 with OrigKeyId 0, the import's AppAuditId equals the stored
                        // OrigKeyId or AppAuditId. Timestamps are left out of the SQL and checked
                        // in memory.
                        predicate = predicate.Or(existingAudit =>
                            existingAudit.AppTypeId == importKey.AppTypeId &&
                            existingAudit.ActionId == importKey.ActionId &&
                            ((importKey.OrigKeyId != 0 && existingAudit.OrigKeyId == importKey.OrigKeyId) ||
                             (importKey.AppTypeId == 3 && importKey.OrigKeyId == 0 &&
                              (importKey.AppAuditId == existingAudit.OrigKeyId || importKey.AppAuditId == existingAudit.AppAuditId))));
                    }

                    // ToList runs one query per 250-key batch, and the outer ToList forces every
                    // batch while the context is still open.
                    return context.AppAudits
                        .AsNoTracking()
                        .Where(predicate)
                        .Select(audit => new
                        {
                            audit.AppTypeId,
                            audit.Timestamp,
                            audit.ActionId,
                            audit.OrigKeyId,
                            audit.AppAuditId
                        })
                        .ToList();
                }).ToList();

                // At this point all existing records from the DB are in memory and we can do manual filtering with LINQ to Objects
                var existingKeys = existingRecords.Select(
                    a => new
                    {
                        a.AppTypeId,
                        EventDate = a.Timestamp,
                        EventCode = a.ActionId,
                        a.OrigKeyId,
                        a.AppAuditId
                    }).ToList();

                // A record counts as existing only if a candidate also falls in the same second.
                // Example: app type 3, OrigKeyId 0, AppAuditId 42 matches a stored row with the
                // same action and second whose OrigKeyId or AppAuditId is 42.
                return importRecords.Where(
                    importAudit =>
                        !existingKeys.Any(
                            existingKey =>
                                existingKey.AppTypeId == importAudit.AppTypeId &&
                                SameTimeStamp(existingKey.EventDate, importAudit.Timestamp) &&
                                existingKey.EventCode == importAudit.ActionId &&
                                ((existingKey.OrigKeyId != 0 && existingKey.OrigKeyId == importAudit.OrigKeyId) ||
                                 (importAudit.AppTypeId == 3 && importAudit.OrigKeyId == 0 &&
                                  (importAudit.AppAuditId == existingKey.OrigKeyId || importAudit.AppAuditId == existingKey.AppAuditId)))));
            }
        }

        /// <summary>
        /// Only the DateTime part of each value reaches ToUnixTimeSeconds, so the offsets play no
        /// part. Two values with the same clock time but different offsets compare equal. Values
        /// whose clock times map to different second counts do not.
        /// </summary>
        private static bool SameTimeStamp(DateTimeOffset existingTimeStamp, DateTimeOffset importTimeStamp)
        {
            var sameTimestamp = false;
            var existingAuditTimestampInSeconds = existingTimeStamp.DateTime.ToUnixTimeSeconds();
            var auditTimestampInSeconds = importTimeStamp.DateTime.ToUnixTimeSeconds();
            if (auditTimestampInSeconds == existingAuditTimestampInSeconds)
            {
                sameTimestamp = true;
            }
            return sameTimestamp;
        }

        /// <summary>
        /// Unlike FindNewAppAudits, results are gathered eagerly into newRecords, one query per
        /// 500-record batch, before the context is disposed.
        /// </summary>
        public static IEnumerable<Audit> FindNewDp2Audits(IEnumerable<Audit> importRecords)
        {
            var newRecords = new List<Audit>();

            using (var context = DataServiceUtil.CreateHvContext(autoDetectChangesEnabled: false))
            {
                var batches = importRecords.Batch(500);

                foreach (var batch in batches)
                {
                    var batchList = batch.ToList();

                    // The rounded entry timestamp is computed here; matching against stored rows
                    // uses Action and Audit_ID.
                    var importKeys = batchList.Select(
                        x => new
                        {
                            EventDate = x.EntryDateOffset.RoundTimestamp(),
                            EventCode = x.Action,
                            x.Audit_ID
                        }).ToList();

                    var predicate = PredicateBuilder.New<AppAudit>();

                    // The query is limited to rows with app type 1.
                    predicate = predicate.And(existingAudit => existingAudit.AppTypeId == 1);
                    var predicate2 = PredicateBuilder.New<AppAudit>(); // or is added around this predicate
                    foreach (var importKey in importKeys)
                    {
                        // Each import contributes one (ActionId, OrigKeyId = Audit_ID)
                        // alternative.
                        predicate2 = predicate2.Or(existingAudit =>
                                existingAudit.ActionId == importKey.EventCode && existingAudit.OrigKeyId == importKey.Audit_ID);
                    }
                    predicate = predicate.And(predicate2);

                    var existingRecords = context.AppAudits
                        .AsNoTracking()
                        .Where(predicate)
                        .Select(
                        audit => new
                        {
                            audit.Timestamp,
                            audit.ActionId,
                            audit.OrigKeyId,
                            audit.AppAuditId
                        })
                        .ToList();

                    // At this point all existing records from the DB are in memory and we can do manual filtering with LINQ to Objects
                    var existingKeys = existingRecords.Select(
                        a => new
                        {
                            EventDate = a.Timestamp,
                            EventCode = a.ActionId,
                            a.OrigKeyId,
                            a.AppAuditId
                        }).ToList();

                    // An import is new unless a stored row has the same second as its rounded
                    // EntryDateOffset, the same action, and OrigKeyId equal to its Audit_ID.
                    newRecords.AddRange(batchList.Where(
                        importAudit =>
                            !existingKeys.Any(
                            existingKey =>
                                SameTimeStamp(existingKey.EventDate, importAudit.EntryDateOffset.RoundTimestamp()) &&
                                existingKey.EventCode == importAudit.Action &&
                                existingKey.OrigKeyId == importAudit.Audit_ID)));
                }
            }
            return newRecords;
        }

        /// <summary>
        /// Faster way to find existing audits.
        /// </summary>
        public static IEnumerable<T> FindNewRecords<T>(IEnumerable<T> items, int? analyzerId) where T : IAuditImportRecord, ITimeImportRecord
        {
            // A null, zero or negative analyzerId skips the database entirely and returns items
            // unfiltered.
            if (analyzerId.GetValueOrDefault() > 0)
            {
                using (var context = DataServiceUtil.CreateHvContext(autoDetectChangesEnabled: false))
                {
                    // Records without a TimeStamp add no codes here; the final filter always keeps
                    // them as new.
                    var importKeys = items.Where(x => x.TimeStamp.HasValue).Select(x => new
                    {
                        EventDate = x.TimeStamp?.RoundTimestamp(),
                        EventCode = x.ActionId
                    }).ToList();

                    // The SQL filters only by analyzer and distinct action codes, 500 codes per
                    // query. It can therefore load every stored audit of that analyzer with those
                    // codes, and the timestamps are matched afterwards in memory.
                    var existingAudits = importKeys.Select(k => k.EventCode).Distinct().Batch(500).SelectMany(codeBatch =>
                    {
                        var predicate = PredicateBuilder.New<DeviceAudit>();
                        predicate = predicate.And(audit => audit.AnalyzerId == analyzerId);

                        var predicate2 = PredicateBuilder.New<DeviceAudit>();
                        foreach (var eventCode in codeBatch)
                        {
                            predicate2 = predicate2.Or(
                                audit => audit.ActionId == eventCode);
                        }
                        predicate = predicate.And(predicate2);

                        return context.DeviceAudits
                            .AsNoTracking()
                            .Where(predicate)
                            .Select(
                            audit => new
                            {
                                audit.TimeStamp,
                                audit.ActionId
                            })
                            .ToList();
                    }).ToList();

                    // At this point all existing records from the DB are in memory and we can do manual filtering with LINQ to Objects
                    var existingKeys = existingAudits.Select(
                        a => new
                        {
                            EventDate = a.TimeStamp,
                            EventCode = a.ActionId
                        }).ToList();

                    // Deferred like FindNewAppAudits: items is re-enumerated when the result is
                    // iterated. Each record is compared by its TimeStamp.Value and ActionId.
                    return items.Where(
                        x =>
                            !x.TimeStamp.HasValue || !existingKeys.Any(
                            t => SameTimeStamp(t.EventDate, x.TimeStamp.Value) && t.EventCode == x.ActionId));
                }
            }
            return items;
        }


        /// <summary>
        /// An empty list does nothing. A non-empty one first passes the analyzers of audits whose
        /// AnalyzerId is 0 to AnalyzerDataService in a separate context, then bulk-saves the audits
        /// in BATCH_SIZE chunks.
        /// </summary>
        public static void SaveDeviceAudits(List<DeviceAudit> deviceAudits, IProgress<ProgressData> progress = null)
        {
            if (deviceAudits.Count > 0)
            {
                LogTimer timer = null;
                try
                {
                    progress?.Report(new ProgressData(0, DsResources.Progress_UpdatingDevices));
                    // This context is disposed before any audit batch is written; the analyzer
                    // work completes first.
                    using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, false, true))
                    {
                        var analyzers = deviceAudits.Where(p => p.AnalyzerId == 0)
                            .Select(p => p.Analyzer);

                        AnalyzerDataService.CreateAndUpdateAnalyzers(context, analyzers);
                    }

                    var totalCount = deviceAudits.Count / BATCH_SIZE + 1;
                    var progressCount = 0;
                    progress?.Report(new ProgressData(progressCount, null, DsResources.Progress_SavingDeviceAudits, totalCount));

                    timer = new LogTimer($"Saving {deviceAudits.Count} device audit records");
                    foreach (var deviceAuditBatch in deviceAudits.Batch(BATCH_SIZE))
                    {
                        // If the analyzer was changed give priority to that analyzer Id
                        foreach (var deviceAudit in deviceAuditBatch)
                        {
                            // When an Analyzer object is attached, its AnalyzerId replaces the
                            // audit's own; with no Analyzer the existing id is kept.
                            deviceAudit.AnalyzerId = deviceAudit.Analyzer?.AnalyzerId ?? deviceAudit.AnalyzerId;
                        }

                        // A false result throws, which stops the remaining batches. Batches
                        // already passed to BulkInsertOrUpdate are not undone here.
                        if (!DseDatabaseService.BulkInsertOrUpdate(DataSourceType.HvdsDb, deviceAuditBatch))
                        {
                            throw new Exception("Error saving import records.");
                        }
                    }

                    timer.Stop("Finished saving device audit records");
                }
                catch
                {
                    timer?.Stop();
                    throw;
                }
            }
        }

        /// <summary>
        /// An empty list does nothing. Otherwise the audits are written in BATCH_SIZE chunks, with
        /// one progress step reported per chunk.
        /// </summary>
        public static void SaveAppAudits(List<AppAudit> appAudits, IProgress<ProgressData> progress = null)
        {
            if (appAudits.Count > 0)
            {
                LogTimer timer = null;
                try
                {
                    var totalCount = appAudits.Count / BATCH_SIZE + 1;
                    var progressCount = 0;
                    progress?.Report(new ProgressData(progressCount, null, DsResources.Progress_SavingAppAudits, totalCount));

                    timer = new LogTimer($"Saving {appAudits.Count} app audits");
                    foreach (var appAuditBatch in appAudits.Batch(BATCH_SIZE))
                    {                        
                        if (!DseDatabaseService.BulkInsertOrUpdate(DataSourceType.HvdsDb, appAuditBatch))
                        {
                            throw new Exception("Error saving import records.");
                        }

                        // The pre-increment makes the first completed batch report 1, so progress
                        // runs up to the batch count.
                        progress?.Report(new ProgressData(++progressCount));
                    }

                    timer.Stop("Finished saving app audits");

                    // The event fires once, and only after every batch succeeded, if any saved
                    // audit has app type 3.
                    if (appAudits.Any(p => p.AppTypeId == 3))
                    {
                        EventBus.OnDsAuditTrailUpdated();
                    }
                }
                catch
                {
                    timer?.Stop();
                    throw;
                }
            }
        }

        /// <summary>
        /// The Include chain loads the analyzer's histories together with each history's location,
        /// site and region. SingleOrDefault gives null when no row has that id.
        /// </summary>
        public DeviceAudit FetchDeviceAuditHistory(int deviceAuditId)
        {
            using (var context = CreateContext(false, false))
            {
                return context.DeviceAudits.Include(p => p.Analyzer.AnalyzerHistories
                    .Select(ah => ah.Location.Site.Region)).AsNoTracking().SingleOrDefault(p => p.DeviceAuditId == deviceAuditId);
            }
        }

        public AppAudit FetchAppAuditEntry(int appAuditId)
        {
            using (var context = CreateContext(false, false))
            {
                // Returns null when no row has that id; the entity is not tracked by the disposed
                // context.
                return context.AppAudits.AsNoTracking().SingleOrDefault(p => p.AppAuditId == appAuditId);
            }
        }

        /// <summary>
        /// Inserts a single audit through Entity Framework. It returns true only when SaveChanges
        /// reports written rows and then raises the audit-trail event. Any exception is logged and
        /// turned into false.
        /// </summary>
        public static bool SaveAppAudit(AppAudit appAudit)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, false, false, true))
                {
                    // A null Comments value is stored as an empty string.
                    appAudit.Comments = appAudit.Comments ?? string.Empty;
                    context.AppAudits.Add(appAudit);

                    if (context.SaveChanges() > 0)
                    {
                        EventBus.OnDsAuditTrailUpdated();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged before the general error log, with "AppAudit" as the context name.
                AppErrorDataService.LogAddOrUpdateError("AppAudit");
                Log.Error("Error saving audit entry", ex);
            }
            return false;
        }
    }
}
