/*
 * Reads and writes protocol results and their child records (extension rows, summaries, summary
 * items, signatures, vial sets, vial results, sample results) through contexts from
 * DataServiceUtil. Instance fetch methods use the source type given to the constructor, while
 * static members that open their own context use DataSourceType.HvdsDb. The save methods insert
 * parents in batches of BATCH_SIZE, copy each generated parent id into the children's foreign keys
 * and then insert the children, so the order of the bulk calls matters. The import helpers compare
 * incoming ImportKey values with rows already stored for one analyzer. Deletion runs one raw SQL
 * batch that removes children before parents.
 */
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Progress;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Sql;
using Expression = System.Linq.Expressions.Expression;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using static MoreLinq.Extensions.BatchExtension;
using System.Reflection.Emit;

namespace SelvaRa.Services.Database
{
    public class ProtocolDataService : DataServiceBase
    {
        #region Initialization

        /// <summary>
        /// Without an argument the service reads the HvdsDb source, which is also the only source
        /// for which a CRC failure is recorded.
        /// </summary>
        public ProtocolDataService(DataSourceType sourceType = DataSourceType.HvdsDb)
            : base(sourceType )
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads one protocol result by id, eager-loading the navigation list only when asked, and
        /// always runs the CRC check with that list. Returns null when no row matches. Any failure
        /// is logged as a fetch error and rethrown.
        /// </summary>
        public ProtocolResult FetchProtocolResult(int protocolResultId, bool includeNavigations = false)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType))
                {
                    // AsNoTracking keeps the returned graph detached, so it stays usable after the
                    // context is disposed at the end of the using block.
                    IQueryable<ProtocolResult> results = ctx.ProtocolResults
                        .AsNoTracking()
                        .AsQueryable();

                    // Include paths are built with nameof so property renames are checked at
                    // compile time; the first entry yields "Analyzer.AnalyzerType". The same list
                    // is passed to the CRC check whether or not it was included.
                    List<string> navigations = new List<string>
                    {
                        nameof(ProtocolResult.Analyzer) + "." + nameof(ProtocolResult.Analyzer.AnalyzerType),
                        nameof(ProtocolResult.Analyzer) + "." + nameof(ProtocolResult.Analyzer.AnalyzerHistories) + "." + nameof(AnalyzerHistory.Location) + "." + nameof(AnalyzerHistory.Location.Site) + "." + nameof(Site.Region),
                        nameof(ProtocolResult.VialResults) + "." + nameof(VialResult.SampleResults),
                        nameof(ProtocolResult.VialResults) + "." + nameof(VialResult.Analyzer),
                        nameof(ProtocolResult.VialResults) + "." + nameof(VialResult.SampleType),
                        nameof(ProtocolResult.VialResults) + "." + nameof(VialResult.VialResultExt),
                        nameof(ProtocolResult.ProtocolResultSummaries) + "." + nameof(ProtocolResultSummary.ProtocolResultSummaryItems),
                        nameof(ProtocolResult.ProtocolResultSummaryItems),
                        nameof(ProtocolResult.ProtocolVialSets),
                        nameof(ProtocolResult.ProtocolType),
                        nameof(ProtocolResult.ProtocolResultExt),
                        nameof(ProtocolResult.Signatures) + "." + nameof(Signature.Image),
                    };
                    // Without this flag only the protocol row is loaded, but the CRC check below
                    // still receives the full navigation list.
                    if (includeNavigations)
                    {
                        foreach (var navigation in navigations)
                            results = results.Include(navigation);
                    }

                    // SingleOrDefault returns null for a missing id and throws if more than one
                    // row matches.
                    var protocolResult = results.SingleOrDefault(p => p.ProtocolResultId == protocolResultId);
                    var crcResult = Sql.CrcObjectService.VerifyObjectCrc(protocolResult, navigations);
                    // A CRC failure is only stored and announced for HvdsDb. The protocol result
                    // is returned to the caller either way.
                    if (!crcResult.IsValid && DataSourceType == DataSourceType.HvdsDb)
                    {
                        //protocol crc fail, update crc status
                        TableInfoDataService.SetFailure(ctx, crcResult, true);
                        // Raised after SetFailure so listeners see the failure state already
                        // recorded in the context.
                        EventBus.OnCrcFailureDetected(this, true);
                    }

                    return protocolResult;
                }
            }
            catch (Exception ex)
            {
                // throw; rethrows the original exception with its stack after the generic fetch
                // error is logged.
                AppErrorDataService.LogFetchItemError(nameof(ProtocolResult), DataSourceType);
                throw;
            }

        }

        /// <summary>
        /// Find first looks in the context's local cache, then queries by primary key. It returns
        /// null for a missing id, and only the vial row itself is loaded.
        /// </summary>
        public VialResult FetchVialResult(int vialResultId)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType))
                {
                    return ctx.VialResults
                        .Find(vialResultId);
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError(nameof(VialResult), DataSourceType);
                throw;
            }
        }

        /// <summary>
        /// Eager-loads the parent vial's analyzer chain down to Region and the vial's protocol
        /// result. The path strings assume the navigation properties carry the same names as their
        /// types, for example "VialResult.Analyzer.AnalyzerHistories.Location.Site.Region".
        /// </summary>
        public SampleResult FetchSampleResult(long sampleResultId)
        {
            try
            {
                using(var ctx = DataServiceUtil.CreateHvContext(DataSourceType))
                {
                    return ctx.SampleResults
                        .Include(nameof(VialResult) + "." + nameof(Analyzer) + "." + nameof(Analyzer.AnalyzerHistories) + "." + nameof(AnalyzerHistory.Location) + "." + nameof(AnalyzerHistory.Location.Site) + "." + nameof(Site.Region))
                        .Include(nameof(VialResult) + "." + nameof(VialResult.ProtocolResult))
                        .SingleOrDefault(p => p.SampleResultId == sampleResultId);
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError(nameof(SampleResult), DataSourceType);
                throw;
            }
        }

        /// <summary>
        /// Returns true as soon as any of four tables references the analyzer. The checks run in
        /// order (vials, device errors, device audits, protocols) and stop at the first hit, so at
        /// most four existence queries are sent.
        /// </summary>
        public bool AnalyzerHasData(int analyzerId)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType))
                {
                    if (ctx.VialResults.Where(p => p.AnalyzerId == analyzerId).Any())
                        return true;
                    if (ctx.DeviceErrorHistories.Where(p => p.AnalyzerId == analyzerId).Any())
                        return true;
                    if (ctx.DeviceAudits.Where(p => p.AnalyzerId == analyzerId).Any())
                        return true;
                    if (ctx.ProtocolResults.Where(p => p.AnalyzerId == analyzerId).Any())
                        return true;
                    return false;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError(nameof(Analyzer), DataSourceType);
                throw;
            }
        }

        #region SaveProtocolResults

        /// <summary>
        /// Row count for each bulk-insert batch. ApplyNewWorkflowRequirements also uses it as the
        /// page size.
        /// </summary>
        const int BATCH_SIZE = 5000;
        /// <summary>
        /// Saves new analyzers first in their own context, then writes the protocols batch by
        /// batch, each batch in its own context and transaction. A failure rolls back only the
        /// current batch; batches already committed stay saved. The list must not be null, and an
        /// empty list returns at once.
        /// </summary>
        internal static void SaveProtocolResults(List<ProtocolResult> protocolResults,
            IProgress<ProgressData> progress = null)
        {

            // Early exit
            if (protocolResults.Count == 0)
                return;

            LogTimer timer = null;
            try
            {
                // The first report carries only a status text; the batch-counted report follows
                // once the analyzers are saved.
                if (progress != null)
                    progress.Report(new ProgressData(0, DsResources.Progress_UpdatingDevices));

                // Save Analyzers
                using (var hvCtx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false, autoDetectChangesEnabled: true))
                {
                    // An AnalyzerId of 0 marks an analyzer not yet stored. The deferred query runs
                    // when CreateAndUpdateAnalyzers enumerates it.
                    var analyzers = protocolResults.Where(p => p.AnalyzerId == 0).Select(p => p.Analyzer);
                    AnalyzerDataService.CreateAndUpdateAnalyzers(hvCtx, analyzers);
                }

                // Batch count for the progress total; for 12000 protocols this is 12000 / 5000 + 1
                // = 3, matching chunks of 5000, 5000 and 2000.
                int numOfBatches = protocolResults.Count / BATCH_SIZE + 1;

                // Counts finished batches; reported after each batch.
                int i = 0;
                if (progress != null)
                    progress.Report(new ProgressData((double)i, null, DsResources.Progress_SavingProtocols, numOfBatches));

                timer = new LogTimer($"Saving {protocolResults.Count} protocol results");
                // MoreLinq's Batch yields consecutive chunks of up to BATCH_SIZE items, and only
                // the last chunk may be shorter.
                foreach (var protocols in protocolResults.Batch(BATCH_SIZE))
                {
                    // Takes the id from the Analyzer navigation when one is attached, so analyzers
                    // created above pass their new ids to the protocol rows. Without a navigation
                    // the existing AnalyzerId is kept.
                    foreach (var p in protocols)
                        p.AnalyzerId = p.Analyzer?.AnalyzerId ?? p.AnalyzerId;

                    // Save objects
                    using (var hvCtx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, autoDetectChangesEnabled: false))
                    {
                        // Every bulk insert, the vial save and the delete for this batch share
                        // this transaction, so they commit or roll back together.
                        using(var eFTransaction = hvCtx.Database.BeginTransaction())
                        {
                            try
                            {
                                var sqlBulkCopyOption = SqlBulkCopyOptions.Default;
                                // The loop below copies p.ProtocolResultId into every child, so
                                // the generated identity values must be written back here, as
                                // requested with updateIdentityKeys.
                                bool success = DseDatabaseService.BulkInsertOrUpdate(hvCtx, protocols,
                                   updateIdentityKeys: true, options: sqlBulkCopyOption);

                                // Save Protocol Ext
                                foreach (var p in protocols)
                                {
                                    // Extension, summary, summary item, signature, vial and vial
                                    // set rows all point at the protocol through ProtocolResultId,
                                    // so each one gets the id just generated.
                                    if (p.ProtocolResultExt != null)
                                        p.ProtocolResultExt.ProtocolResultId = p.ProtocolResultId;

                                    foreach (var s in p.ProtocolResultSummaries)
                                        s.ProtocolResultId = p.ProtocolResultId;

                                    foreach (var s in p.ProtocolResultSummaryItems)
                                        s.ProtocolResultId = p.ProtocolResultId;

                                    foreach (var s in p.Signatures)
                                        s.ProtocolResultId = p.ProtocolResultId;

                                    foreach (var vr in p.VialResults)
                                        vr.ProtocolResultId = p.ProtocolResultId;

                                    foreach (var vs in p.ProtocolVialSets)
                                        vs.ProtocolResultId = p.ProtocolResultId;
                                }

                                // Extension rows are keyed by the protocol id copied above rather
                                // than by a generated identity, hence isKeyIdentity false and no
                                // key write-back.
                                var protocolResultExts = protocols.Where(p => p.ProtocolResultExt != null)
                                    .Select(p => p.ProtocolResultExt);
                                success &= DseDatabaseService.BulkInsertOrUpdate(hvCtx, protocolResultExts,
                                   updateIdentityKeys: false, options: sqlBulkCopyOption, isKeyIdentity: false);

                                // Summaries need their generated ids written back because their
                                // items are linked to them next.
                                var protocolResultSummaries = protocols.SelectMany(p => p.ProtocolResultSummaries);
                                success &= DseDatabaseService.BulkInsertOrUpdate(hvCtx, protocolResultSummaries,
                                    updateIdentityKeys: true, options: sqlBulkCopyOption);

                                // Summary items are written only when the protocol, extension and
                                // summary inserts all succeeded, since they need the summary ids
                                // from the previous call.
                                if (success)
                                {
                                    // protocolResultSummaries is a deferred SelectMany over the
                                    // same in-memory objects, so enumerating it again reaches the
                                    // summaries that received ids above.
                                    foreach (var item in protocolResultSummaries)
                                        foreach (var item2 in item.ProtocolResultSummaryItems)
                                            item2.ProtocolResultSummaryId = item.ProtocolResultSummaryId;
                                    // Collects items attached directly to a protocol and items
                                    // attached through its summaries. Union drops an item reached
                                    // by both paths, using the type's default equality.
                                    var protocolResultSummaryItems = protocols.SelectMany(p => p.ProtocolResultSummaryItems)
                                        .Union(protocols.SelectMany(p => p.ProtocolResultSummaries)
                                            .SelectMany(p => p.ProtocolResultSummaryItems));
                                    success &= DseDatabaseService.BulkInsertOrUpdate(hvCtx, protocolResultSummaryItems,
                                        updateIdentityKeys: false, options: sqlBulkCopyOption);
                                }

                                // Vial sets and signatures are inserted whatever the success flag
                                // holds at this point; their ids are not needed afterwards.
                                var protocolVialSets = protocols.SelectMany(p => p.ProtocolVialSets);
                                success &= DseDatabaseService.BulkInsertOrUpdate(hvCtx, protocolVialSets,
                                    updateIdentityKeys: false, options: sqlBulkCopyOption);

                                var signatures = protocols.SelectMany(p => p.Signatures);
                                success &= DseDatabaseService.BulkInsertOrUpdate(hvCtx, signatures,
                                    updateIdentityKeys: false, options: sqlBulkCopyOption);

                                // Vial results are written with the same context, so they join
                                // this batch's transaction. SaveVialResults throws on a failed
                                // batch, which leads to the rollback below.
                                if (success)
                                {
                                    SaveVialResults(hvCtx,
                                        protocols.SelectMany(p => p.VialResults));
                                }

                                // Gathers ids of protocols to remove across the batch. Count() and
                                // the string join each enumerate the deferred sequence.
                                var protocolResultIdsToDelete = protocols.SelectMany(x => x.ProtocolResultIdsToDelete);

                                if (protocolResultIdsToDelete.Count() > 0)
                                {
                                    Log.Info("Deleting the following protocolids: " + string.Join(",", protocolResultIdsToDelete));
                                    // The private overload runs on hvCtx, so the deletes belong to
                                    // this batch's transaction.
                                    DeleteProtocols(hvCtx, protocolResultIdsToDelete);
                                }

                                // Commit is reached only when nothing in the batch threw.
                                eFTransaction.Commit();
                            }
                            catch(Exception ex)
                            {
                                // Rolls back only this batch; batches committed earlier are not
                                // undone before the exception is rethrown.
                                eFTransaction.Rollback();
                                Log.Error($"Exception while committing transaction in SaveProtocolResults()", ex);
                                throw;
                            }
                        }
                    }

                    // Reports the number of finished batches, counting toward the numOfBatches
                    // total reported earlier.
                    if (progress != null)
                        progress.Report(new ProgressData(++i));

                    timer.Stop($"Finished saving protocol results");
                }

            }
            catch (Exception ex)
            {
                // timer is still null if the failure happened before it was created, for example
                // while saving analyzers.
                timer?.Stop();
                // Logged for the protocol type, then rethrown unchanged to the caller.
                AppErrorDataService.LogAddOrUpdateError(nameof(ProtocolResult));
                throw;
            }
        }

        /// <summary>
        /// Wraps the context-taking overload in its own context and transaction. Commit is reached
        /// only if that overload returns without throwing; disposing the uncommitted transaction
        /// rolls it back.
        /// </summary>
        internal static void SaveVialResults(IEnumerable<VialResult> vialResults,
            IProgress<ProgressData> progress = null)
        {
            // Save objects
            using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, autoDetectChangesEnabled: false))
            {

                using (var eFTransaction = ctx.Database.BeginTransaction())
                {
                    SaveVialResults(ctx, vialResults, progress);
                    eFTransaction.Commit();
                }
            }
        }

        /// <summary>
        /// Saves analyzers, then bulk-inserts vial results in batches and passes the generated
        /// VialResultId to extension and sample rows. The caller owns the context and any
        /// transaction. It throws after the first batch whose writes fail. vialResults is
        /// enumerated several times (count, analyzer filter, batching), so a deferred source is
        /// evaluated again each time.
        /// </summary>
        internal static void SaveVialResults(HVDSContext ctx, IEnumerable<VialResult> vialResults,
            IProgress<ProgressData> progress = null)
        {
            // Early out
            int totalEntites = vialResults.Count();
            if (totalEntites == 0)
                return;

            LogTimer timer = null;
            try
            {
                if (progress != null)
                    progress.Report(new ProgressData(0, DsResources.Progress_UpdatingDevices));

                // Save Analyzers
                var analyzers = vialResults.Where(p => p.AnalyzerId == 0).Select(p => p.Analyzer);
                // Unlike SaveProtocolResults, analyzers are saved on the caller's context here,
                // inside whatever transaction the caller opened.
                AnalyzerDataService.CreateAndUpdateAnalyzers(ctx, analyzers);

                // Save vial results

                int numOfBatches = totalEntites / BATCH_SIZE + 1;

                // Counts finished batches for progress; total is totalEntites / BATCH_SIZE + 1.
                int i = 0;
                if (progress != null)
                    progress.Report(new ProgressData((double)i, null, DsResources.Progress_SavingVials, numOfBatches));

                timer = new LogTimer($"Saving {totalEntites} vial results");
                foreach (var vrs in vialResults.Batch(BATCH_SIZE))
                {
                    // Same analyzer id hand-over as for protocols: a linked analyzer's id wins,
                    // otherwise the stored AnalyzerId stays.
                    foreach (var vr in vrs)
                        vr.AnalyzerId = vr.Analyzer?.AnalyzerId ?? vr.AnalyzerId;

                    var sqlBulkCopyOption = SqlBulkCopyOptions.Default;
                    // The generated VialResultId values are needed right after, so identity keys
                    // are written back.
                    bool success = DseDatabaseService.BulkInsertOrUpdate(ctx, vrs,
                        updateIdentityKeys: true, options: sqlBulkCopyOption);

                    // When the vial insert fails, the child rows are skipped and the false flag
                    // makes the batch throw below.
                    if (success)
                    {
                        // Save Vial Ext
                        foreach (var vr in vrs)
                        {
                            // Extension and sample rows reference the vial through VialResultId,
                            // so each one gets the id just generated.
                            if (vr.VialResultExt != null)
                                vr.VialResultExt.VialResultId = vr.VialResultId;

                            foreach (var sr in vr.SampleResults)
                                sr.VialResultId = vr.VialResultId;
                        }

                        // The extension insert is skipped when no vial in the batch has one. Its
                        // key is the vial id, hence isKeyIdentity false.
                        var vialResultExts = vrs.Where(vr => vr.VialResultExt != null).Select(vr => vr.VialResultExt);
                        if (vialResultExts.Any())
                        {
                            success &= DseDatabaseService.BulkInsertOrUpdate(ctx, vialResultExts,
                                updateIdentityKeys: false, options: sqlBulkCopyOption, isKeyIdentity: false);
                        }

                        // Sample ids are not used afterwards, so no identity write-back is
                        // requested.
                        var sampleResults = vrs.SelectMany(vr => vr.SampleResults);
                        success &= DseDatabaseService.BulkInsertOrUpdate(ctx, sampleResults,
                            updateIdentityKeys: false, options: sqlBulkCopyOption);

                    }

                    // Progress is advanced before the success check, so a failing batch is still
                    // counted.
                    if (progress != null)
                        progress.Report(new ProgressData((double)++i));

                    // Throwing aborts the remaining batches and lets the caller's transaction roll
                    // back.
                    if (!success)
                        throw new Exception("Error saving import records.");
                }

                timer.Stop($"Finished saving vial results");
            }
            catch (Exception ex)
            {
                timer?.Stop();
                // The exception message is appended to the type name in the logged error before
                // rethrowing.
                AppErrorDataService.LogAddOrUpdateError(nameof(VialResult) + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Bulk-inserts vial sets in batches on the caller's context, with no key hand-over to
        /// other rows. It throws on the first failed batch; rows from earlier batches remain in the
        /// caller's transaction unless the caller rolls it back.
        /// </summary>
        internal static void SaveVialSets(HVDSContext ctx, IEnumerable<ProtocolVialSet> vialSets,
            IProgress<ProgressData> progress = null)
        {
            // Early out
            int totalEntites = vialSets.Count();
            if (totalEntites == 0)
                return;

            LogTimer timer = null;
            try
            {
                if (progress != null)
                    progress.Report(new ProgressData(0, DsResources.Progress_UpdatingDevices));

                // For 7000 vial sets this gives 7000 / 5000 + 1 = 2 batches, of 5000 and 2000.
                int numOfBatches = totalEntites / BATCH_SIZE + 1;

                int i = 0;
                if (progress != null)
                    progress.Report(new ProgressData((double)i, null, DsResources.Progress_SavingVialSets, numOfBatches));

                timer = new LogTimer($"Saving {totalEntites} vial sets");
                foreach (var items in vialSets.Batch(BATCH_SIZE))
                {
                    var sqlBulkCopyOption = SqlBulkCopyOptions.Default;
                    bool success = DseDatabaseService.BulkInsertOrUpdate(ctx, items,
                        updateIdentityKeys: false, options: sqlBulkCopyOption);

                    if (progress != null)
                        progress.Report(new ProgressData((double)++i));

                    // Progress has already counted the failed batch when this exception is thrown.
                    if (!success)
                        throw new Exception("Error saving import records.");
                }

                timer.Stop($"Finished saving vial results");
            }
            catch (Exception ex)
            {
                timer?.Stop();
                AppErrorDataService.LogAddOrUpdateError(nameof(VialResult) + ex.Message);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Reloads the protocol by id in a tracking context, marks its workflow complete and adds
        /// an audit entry in the same SaveChanges. Returns true only when rows were written; a
        /// missing protocol or any exception gives false, and exceptions are logged rather than
        /// rethrown.
        /// </summary>
        public static bool CompleteWorkflowProtocol(ProtocolResult report, SignatureWorkflowStatus workflowStatus)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false, autoDetectChangesEnabled: true))
                {
                    // The lambda reads the caller's report id while the query runs, before the
                    // parameter is replaced by the tracked entity. The caller's own object is not
                    // changed.
                    report = ctx.ProtocolResults
                        .SingleOrDefault(p => report.ProtocolResultId == p.ProtocolResultId);
                    if (report != null)
                    {
                        report.WorkflowComplete = true;
                        // Setting the state to Modified marks every property of the entity for
                        // update, not only WorkflowComplete.
                        ctx.Entry(report).State = System.Data.Entity.EntityState.Modified;
                        // The audit text records the workflow's required review and approval
                        // counts.
                        string auditStr = string.Format(DsResources.Report_SignedByRequired, workflowStatus.Workflow.RequiredReviews, workflowStatus.Workflow.RequiredApprovals);
                        var audit = DsAuditTrail.Create(DsAuditEvent.CompleteWorkflowProtocol, Objects.Application.Settings.ActiveSettings.Instance.CurrentUser, auditStr, report.Name);
                        ctx.AppAudits.Add(audit);
                        // SaveChanges returns the number of rows written, normally two here: the
                        // protocol update and the audit insert.
                        var success = ctx.SaveChanges();
                        if (success > 0)
                        {
                            // Listeners are notified only after the audit row is stored.
                            EventBus.OnDsAuditTrailUpdated(null);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError(nameof(ProtocolResult));
                Log.Error("Error modifying protocol result", ex);
            }
            return false;
        }

        /// <summary>
        /// Marks as complete every unfinished protocol whose existing signatures already meet
        /// newConfig, writing one audit entry per protocol. Pages of BATCH_SIZE are saved one
        /// SaveChanges at a time, so pages saved before an exception stay saved while the method
        /// returns false.
        /// </summary>
        public static bool ApplyNewWorkflowRequirements(DataGuardConfig oldConfig, DataGuardConfig newConfig)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false, autoDetectChangesEnabled: true))
                {
                    var auditStr = DsResources.Report_AutoCompletedWorkflows.FormatLabel();
                    var updated = new List<string>() { };
                    var reports = new List<ProtocolResult>();
                    // The loop ends because each saved page sets WorkflowComplete, which removes
                    // those rows from the filter; the next query returns the following page, and a
                    // query returning nothing stops the loop.
                    do
                    {
                        // A protocol qualifies if it has at least one review or approval signature
                        // and either no approvals are required and its review count reaches
                        // RequiredReviewSignatures, or approvals are required and its approval
                        // count reaches RequiredApproveSignatures. Example: reviews 2 and
                        // approvals 0 accept two review signatures but not one; approvals 1
                        // accepts a single approval whatever the review count.
                        reports = ctx.ProtocolResults.Where(p => !p.WorkflowComplete
                        && (p.Signatures.Where(s => s.Action == (int)SignatureActionType.ReviewProtocol).Any() || p.Signatures.Where(s => s.Action == (int)SignatureActionType.ApproveProtocol).Any())
                            && ((p.Signatures.Where(s => s.Action == (int)SignatureActionType.ReviewProtocol).Count() >= newConfig.RequiredReviewSignatures
                                 && newConfig.RequiredApproveSignatures == 0)
                                || (newConfig.RequiredApproveSignatures > 0 && p.Signatures.Where(s => s.Action == (int)SignatureActionType.ApproveProtocol).Count() >= newConfig.RequiredApproveSignatures)))
                                .Take(BATCH_SIZE).ToList();
                        foreach (var report in reports)
                        {
                            report.WorkflowComplete = true;
                            // The audit message states the new configuration's counts, not those
                            // in force when the protocol was signed.
                            var statusMessage = string.Format(DsResources.Report_SignedByRequiredAuto, newConfig.RequiredReviewSignatures, newConfig.RequiredApproveSignatures);
                            var audit = DsAuditTrail.Create(DsAuditEvent.AutoCompleteWorkflowProtocol, Objects.Application.Settings.ActiveSettings.Instance.CurrentUser, statusMessage, report.Name);
                            ctx.AppAudits.Add(audit);
                        }
                        // On the last pass the page is empty and this call has nothing to write.
                        ctx.SaveChanges();
                    } while (reports.Any());
                    EventBus.OnDsAuditTrailUpdated(null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError(nameof(ProtocolResult));
                Log.Error("Error modifying protocol result", ex);
            }
            return false;
        }

        #endregion

        #region Data Merge Items

        /// <summary>
        /// Returns detached protocols, with their extension rows loaded, whose HvProtocolKey is in
        /// the given set. The result is fully loaded before the context is disposed.
        /// </summary>
        public static IEnumerable<ProtocolResult> FetchM500SignatureProtocols(IEnumerable<Guid> originalGuids)
        {
            var sourceType = DataSourceType.HvdsDb;
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(sourceType))
                {
                    // Duplicates are removed first so the query's key list holds each value only
                    // once.
                    var distinctGuids = originalGuids.Distinct().ToArray();
                    return ctx.ProtocolResults.AsNoTracking().AsQueryable()
                        .Include(nameof(ProtocolResult.ProtocolResultExt))
                        .Where(p => distinctGuids.Contains(p.ProtocolResultExt.HvProtocolKey.Value)).ToList();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchItemError(nameof(ProtocolResult), sourceType);
                throw;
            }
        }

        /// <summary>
        /// Returns the signature records not yet stored. A record counts as stored only if a
        /// signature with the same import key exists on a protocol whose HvProtocolKey equals the
        /// record's ProtocolKey, so the same signature key on a different protocol still counts as
        /// new.
        /// </summary>
        public static IEnumerable<M500SignatureRecord> FindNewSignatureRecords(
            IEnumerable<M500SignatureRecord> items)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    // Each SignatureKey is converted with new Guid(...); a value that cannot be
                    // converted throws, and the error is logged and rethrown below.
                    var keys = items.Select(p => new Guid(p.SignatureKey));

                    // Only the two keys are projected and loaded in one query; the pairing with
                    // the incoming records happens in memory.
                    var existingItems = ctx.Signatures.AsNoTracking().Include(nameof(Signature.ProtocolResult) + "." + nameof(ProtocolResult.ProtocolResultExt))
                        .Where(sig => sig.ImportKey != null && keys.Any(import => import == sig.ImportKey.Value))
                        .Select(sig => new { ImportKey = sig.ImportKey, HvProtocolKey = sig.ProtocolResult.ProtocolResultExt.HvProtocolKey }).ToList();

                    // ToList evaluates the filter while the context is still open.
                    return items.Where(item =>
                        existingItems.Any(existing =>
                        {
                            // The signature key selects a candidate; the protocol key then decides
                            // whether it is a real match.
                            if (existing.ImportKey == new Guid(item.SignatureKey))
                                return existing.HvProtocolKey == new Guid(item.ProtocolKey);
                            return false;
                        })==false).ToList();
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError(nameof(Signature), DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// With a positive analyzerId, drops items whose ImportKey is already stored as a protocol
        /// for that analyzer. A null, zero or negative analyzerId returns the items unfiltered,
        /// since the lifted comparison is false for null.
        /// </summary>
        public static IEnumerable<T> FindNewProtocolRecords<T>(IEnumerable<T> items,
            int? analyzerId) where T : IImportRecord
        {
            try
            {
                if (analyzerId > 0)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        var importKeys = items.Select(x => x.ImportKey).ToList();
                        var existingItems = ctx.ProtocolResults.AsNoTracking()
                            .Where(pr => pr.AnalyzerId == analyzerId.Value && importKeys.Contains(pr.ImportKey))
                            .Select(pr => pr.ImportKey).ToList();

                        // The returned sequence is lazy but filters only against the list loaded
                        // here, so enumerating it later does not need the disposed context.
                        return items.Where(x => existingItems.Contains(x.ImportKey) == false);
                    }
                }

                return items;
            }
            catch
            {
                AppErrorDataService.LogFetchListError(typeof(T).Name, DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Returns the records matching stored protocols of the analyzer whose PrecedenceId is set
        /// and lower than maxPrecedenceType, and fills each record's ExistingDbProtocolResultIds
        /// with every matching stored id. With maxPrecedenceType at 3, a stored precedence of 2
        /// matches while 3 or null does not. A null or non-positive analyzerId gives an empty list.
        /// </summary>
        public static IEnumerable<T> FindUpdatableProtocolRecords<T>(IEnumerable<T> records, int? analyzerId, ProtocolPrecedenceType maxPrecedenceType) where T : IProtocolImportRecord
        {
            try
            {
                if (analyzerId > 0)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        var importKeys = records.Select(x => x.ImportKey).ToList();
                        var existingProtocols = ctx.ProtocolResults.AsNoTracking()
                            .Where(pr => pr.AnalyzerId == analyzerId.Value && importKeys.Contains(pr.ImportKey) && pr.PrecedenceId != null && pr.PrecedenceId < (int)maxPrecedenceType)
                            .Select(pr => new { Id = pr.ProtocolResultId, Key = pr.ImportKey })
                            .ToList();
                        var existingKeys = existingProtocols.Select(x => x.Key).ToList();

                        var updatableProtocols = records.Where(x => existingKeys.Contains(x.ImportKey)).ToList();
                        foreach (var item in updatableProtocols)
                        {
                            // One import key can match several stored protocols, and all of their
                            // ids are kept.
                            var matches = existingProtocols.Where(p => p.Key == item.ImportKey);
                            // A fresh list replaces any ids left from an earlier call.
                            item.ExistingDbProtocolResultIds = new List<int>();
                            item.ExistingDbProtocolResultIds.AddRange(matches.Select(m => m.Id));
                        }

                        return updatableProtocols;
                    }
                }

                return new List<T>();
            }
            catch
            {
                AppErrorDataService.LogFetchListError(typeof(T).Name, DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Same filtering as FindNewProtocolRecords, applied to stored vial results: a non-positive
        /// or null analyzerId returns the items unchanged.
        /// </summary>
        public static IEnumerable<T> FindNewVialRecords<T>(IEnumerable<T> items,
            int? analyzerId) where T : IImportRecord
        {
            try
            {
                if (analyzerId > 0)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                    {
                        var importKeys = items.Select(x => x.ImportKey).ToList();
                        var existingItems = ctx.VialResults.Where(vr => vr.AnalyzerId == analyzerId && importKeys.Contains(vr.ImportKey))
                            .Select(vr => vr.ImportKey).ToList();

                        return items.Where(x => existingItems.Contains(x.ImportKey) == false);
                    }
                }

                return items;
            }
            catch
            {
                AppErrorDataService.LogFetchListError(typeof(T).Name, DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Returns the stored vial results for the analyzer whose ImportKey matches an item. A null
        /// or non-positive analyzerId returns null rather than an empty list, so callers must check
        /// for null.
        /// </summary>
        public static IEnumerable<VialResult> FindExistingVialRecords<T>(IEnumerable<T> items,
            int? analyzerId) where T : IImportRecord
        {
            try
            {
                if (analyzerId > 0)
                {
                    using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false))
                    {
                        var importKeys = items.Select(x => x.ImportKey).ToList();
                        return ctx.VialResults.Where(vr => vr.AnalyzerId == analyzerId && importKeys.Contains(vr.ImportKey))
                            .Select(vr => vr).ToList();
                    }
                }

                return null;
            }
            catch
            {
                AppErrorDataService.LogFetchListError(typeof(T).Name, DataSourceType.HvdsDb);
                throw;
            }
        }

        /// <summary>
        /// Finds the analyzer's protocols through extension rows whose HvProtocolKey is in the
        /// given set, loading each protocol's vial results, extension and vial sets. Duplicate keys
        /// are removed first.
        /// </summary>
        public static IEnumerable<ProtocolResult> FindProtocolsForVialSets(IEnumerable<Guid> items,
            int? analyzerId)
        {
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false))
                {
                    var importKeys = items.Distinct().ToList();
                    return ctx.ProtocolResultExts.AsNoTracking()
                        .Where(ext => ext.HvProtocolKey != null && importKeys.Contains(ext.HvProtocolKey.Value) && ext.ProtocolResult.AnalyzerId == analyzerId)
                        .Select(p => p.ProtocolResult)
                        .Include(pr => pr.VialResults)
                        .Include(pr => pr.ProtocolResultExt)
                        .Include(pr => pr.ProtocolVialSets)
                        .ToList();
                }
            }
            catch
            {
                AppErrorDataService.LogFetchListError(typeof(ProtocolResult).Name, DataSourceType.HvdsDb);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Deletes the protocols and their child rows in its own context and transaction,
        /// committing only when the inner delete reports success. It never throws; any failure is
        /// logged and returned as false.
        /// </summary>
        public static bool DeleteProtocols(IEnumerable<int> protocolResultIds)
        {
            // Delete
            try
            {
                using (var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {

                    using (var eFTransaction = ctx.Database.BeginTransaction())
                    {
                        try
                        {
                            // The inner overload reports failure by returning false rather than
                            // throwing, so both outcomes are handled here.
                            bool success = DeleteProtocols(ctx, protocolResultIds);

                            if (success)
                                eFTransaction.Commit();
                            else
                                eFTransaction.Rollback();
                            return success;
                        }
                        catch (Exception transactionEx)
                        {
                            Log.Error("Exception in DeleteProtocols Transaction", transactionEx);
                            eFTransaction.Rollback();
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in DeleteProtocols", ex);
                return false;
            }
        }

        /// <summary>
        /// Builds one SQL batch from the ids joined by commas, so ids 4 and 7 give "in (4,7)".
        /// Children are deleted before parents: summary items by summary and by protocol,
        /// summaries, samples, vial extensions, vials, protocol extensions, signatures, then
        /// protocols. An empty id list gives "in ()", which SQL Server rejects, and the method then
        /// returns false.
        /// </summary>
        private static bool DeleteProtocols(HVDSContext ctx, IEnumerable<int> protocolResultIds)
        {
            try
            {
                var ids = string.Join(",", protocolResultIds.ToArray());
                // Summary items reached through their summary must go before the summaries
                // themselves, which the next batch removes.
                string deletePSIItems = "delete prsi from ProtocolResultSummaryItem prsi join ProtocolResultSummary prs on prs.ProtocolResultSummaryId = prsi.ProtocolResultSummaryId where prs.ProtocolResultId in (" + ids + ");\r\n";
                string deleteMore = @"delete from ProtocolResultSummaryItem where ProtocolResultId in (" + ids + @");
                             delete from ProtocolResultSummary where ProtocolResultId in (" + ids + @");
                             delete sr from SampleResult sr join VialResult vr on vr.VialResultId = sr.VialResultId where vr.ProtocolResultId in (" + ids + @");
                             delete vre from VialResultExt vre join VialResult vr on vr.VialResultId = vre.VialResultId where vr.ProtocolResultId in (" + ids + @");
                             delete from VialResult where ProtocolResultId in (" + ids + @");
                             delete from ProtocolResultExt where ProtocolResultId in (" + ids + @");
                             delete from Signature where ProtocolResultId in (" + ids + @");
                             delete from ProtocolResult where ProtocolResultId in (" + ids + ");";
                try
                {
                    // Both strings go to the server in one round trip and run inside the context's
                    // current transaction, if one is open.
                    ctx.Database.ExecuteSqlCommand(deletePSIItems + deleteMore);

                    // Called only after the delete succeeded, with the entity types whose tables
                    // the delete touched.
                    ctx.UpdateSecurityTable(new List<Type>() { typeof(ProtocolResultSummaryItem), typeof(ProtocolResultSummary),
                        typeof(SampleResult), typeof(SampleResult), typeof(VialResultExt), typeof(VialResult),
                        typeof(ProtocolResultExt), typeof(Signature), typeof(ProtocolResult), typeof(ProtocolVialSet) });

                    return true;
                }
                catch (Exception ex)
                {
                    // Failure is reported as false so the caller decides whether to roll back.
                    Log.Error("Exception in DeleteRecords Transaction", ex);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception in DeleteProtocols", ex);
                return false;
            }
        }
    }
}
