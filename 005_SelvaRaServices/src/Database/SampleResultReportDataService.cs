/*
 * Reads and writes sample result reports. Each write runs in its own context, and the report
 * change and an audit trail record are saved in the same SaveChanges call. Report-update events
 * are raised only after that call reports written rows. Fetch alone uses the data source given to
 * the constructor; the static members pick their context source themselves. Delete and workflow
 * completion use the passed report only for its id and reload it by that id before changing it.
 * Most failures are logged and turned into false; Fetch rethrows, while FetchSimilarNames and
 * FindNewSampleReports catch nothing.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.DataAccess;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LinqKit;

namespace SelvaRa.Services.Database
{
    /// <summary>
    /// The constructor's source type goes to DataServiceBase and is read back as DataSourceType in
    /// Fetch; every other member is static and cannot use it.
    /// </summary>
    public class SampleResultReportDataService : DataServiceBase
    {
        public SampleResultReportDataService(DataSourceType sourceType = DataSourceType.HvdsDb) : base(sourceType) { }
        
        /// <summary>
        /// Always loads signatures with their images, plus the analyzer location chain for the
        /// report's own SampleResult. includeNavigations adds that chain, protocol results and
        /// measurement extensions for every report item, which can be a large graph. Returns null
        /// for an unknown id. The query is untracked, so the result is detached and edits to it are
        /// not saved through this context.
        /// </summary>
        public SampleResultReport Fetch(int reportId, bool includeNavigations = false)
        {
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType, proxyCreationEnabled: false, autoDetectChangesEnabled: false);
                IQueryable<SampleResultReport> q = ctx.SampleResultReports.AsQueryable()
                    .AsNoTracking()
                    .Include(p => p.Signatures.Select(i => i.Image))     // 8E.a2 - Signer's Printed Name and Electronic Signatures
                    .Include("SampleResult.VialResult.Analyzer.AnalyzerHistories.Location.Site.Region"); // 8B.c.20, 8C.a.1, 8C.b.3 - Instrument Configuration (Instrument Serial Number)
                
                if (includeNavigations)
                {
                    q = q.Include(p => p.SampleResultReportItems.Select(i => i.SampleResult.VialResult.Analyzer.AnalyzerHistories.Select(l => l.Location).Select(s => s.Site).Select(r => r.Region))) // 8B.c.20, 8C.a.1, 8C.b.3 - Instrument Configuration 
                        .Include(p => p.SampleResultReportItems.Select(i => i.SampleResult.VialResult.ProtocolResult)) // 8B.c.16 - Evaluated Analytes and Thresholds
                        .Include(p => p.SampleResultReportItems.Select(i => i.SampleResult.VialResult.VialResultExt)); // 8B.c.17 - Instrument Measurements
                }

                return q.SingleOrDefault(p => p.SampleResultReportId == reportId);
            }
            catch (Exception)
            {
                // Logged and then rethrown, unlike the static writers, which return false.
                AppErrorDataService.LogFetchItemError("SampleResultReport", DataSourceType);
                throw;
            }
        }
        
        /// <summary>
        /// StartsWith becomes a SQL prefix match. Every report whose name begins with the given
        /// text is returned, an exact match included.
        /// </summary>
        public static IEnumerable<string> FetchSimilarNames(string name)
        {
            var names = new List<string>();

            using var ctx = DataServiceUtil.CreateHvContext();
            names = ctx.SampleResultReports.Where(p => p.Name.StartsWith(name)).Select(p => p.Name).ToList();

            return names;
        }

        /// <summary>
        /// Inserts the passed report with an audit entry showing its Count and Filters, both in one
        /// SaveChanges, so they persist together or not at all. A null Filters makes Replace throw,
        /// and the method logs and returns false.
        /// </summary>
        public static bool AddSampleReport(SampleResultReport report)
        {
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext();
                ctx.SampleResultReports.Add(report);

                var lblReportCount = StringFormat.FormatLabel(DsResources.Data_Count);
                var lblReportFilter = StringFormat.FormatLabel(DsResources.Filters);
                // Example: Count 12 with Filters "A" and "B" on separate lines gives "<count
                // label> 12  <filters label> A,B", with two spaces before the second label.
                var reportCreateDetails = $"{lblReportCount} {report.Count}  {lblReportFilter} {report.Filters.Replace(Environment.NewLine, ",")}";
                var auditTrail = DsAuditTrail.Create(DsAuditEvent.CreateSampleReport, ActiveSettings.Instance.CurrentUser,
                    reportCreateDetails, null, report.Name);
                ctx.AppAudits.Add(auditTrail);
                
                var saved = ctx.SaveChanges() > 0;
                if (saved)
                {
                    EventBus.OnSampleReportUpdated(null, report, DbAction.Add);
                    EventBus.OnDsAuditTrailUpdated(null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("SampleResultReport");
                Log.Error("Error saving sample results report", ex);
            }

            return false;
        }
        
        /// <summary>
        /// Removes the report row and all of its item rows in one SaveChanges, together with an
        /// audit entry that records the report's creation time.
        /// </summary>
        public static bool DeleteSampleReport(SampleResultReport report)
        {
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true);

                // joined to the report context, we must fetch this instance from this context
                report = ctx.SampleResultReports.SingleOrDefault(p => report.SampleResultReportId == p.SampleResultReportId);
                // If no row has that id, report is null, Remove throws, and the catch logs a
                // delete error and returns false.
                ctx.SampleResultReports.Remove(report);

                // delete any sample report details, do NOT cascade delete from main report (as these could be HUGE)
                var details = ctx.SampleResultReportItems.Where(p => report.SampleResultReportId == p.SampleResultReportId);
                // Iterating runs the query and loads every item into the context. Marking each one
                // Deleted produces one delete per item at SaveChanges.
                foreach (var detail in details)
                {
                    var entry = ctx.Entry(detail);
                    entry.State = EntityState.Deleted;
                }
            
                var lblReportCreatedOn = StringFormat.FormatLabel(DsResources.SampleReport_CreatedOn);
                var reportDetails = $"{lblReportCreatedOn} {DateFormatter.ToTimestamp(report.CreatedOn, "---")}";
                var auditTrail = DsAuditTrail.Create(DsAuditEvent.DeleteSampleReport, ActiveSettings.Instance.CurrentUser,
                    reportDetails, report.Name);

                ctx.AppAudits.Add(auditTrail);
                var saved = ctx.SaveChanges() > 0;
                
                if (saved)
                {          
                    // The event carries the reloaded instance, not the object the caller passed
                    // in.
                    EventBus.OnSampleReportUpdated(null, report, DbAction.Delete);
                    EventBus.OnDsAuditTrailUpdated(null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogDeleteError("SampleResultReport");
                Log.Error("Error deleting sample results report", ex);
            }

            return false;
        }

        /// <summary>
        /// Sets WorkflowComplete on the reloaded report. An unknown id returns false without
        /// logging. workflowStatus.Workflow supplies the required review and approval counts
        /// written into the audit text.
        /// </summary>
        public static bool CompleteWorkflowSampleReport(SampleResultReport report, SignatureWorkflowStatus workflowStatus)
        {
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true);
                report = ctx.SampleResultReports.SingleOrDefault(p => report.SampleResultReportId == p.SampleResultReportId);

                if (report != null)
                {
                    report.WorkflowComplete = true;
                    var entry = ctx.Entry(report);
                    // Marking the whole entry Modified writes every column, not only
                    // WorkflowComplete.
                    entry.State = EntityState.Modified;

                    var reportDetails = string.Format(DsResources.Report_SignedByRequired, workflowStatus.Workflow.RequiredReviews, workflowStatus.Workflow.RequiredApprovals);

                    // create audit trail
                    var auditTrail = DsAuditTrail.Create(DsAuditEvent.CompleteWorkflowSampleReport,
                        ActiveSettings.Instance.CurrentUser, reportDetails, report.Name);

                    ctx.AppAudits.Add(auditTrail);
                    var saved = ctx.SaveChanges() > 0;
                    if (saved)
                    {
                        EventBus.OnSampleReportUpdated(null, report, DbAction.Modify);
                        EventBus.OnDsAuditTrailUpdated(null);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("SampleResultReport");
                Log.Error("Error modifying sample results report", ex);
            }

            return false;
        }
        

        /// <summary>
        /// Completes open reports whose existing signatures already meet newConfig. When approvals
        /// are required, enough approve signatures are needed and reviews do not count; when none
        /// are required, enough review signatures are needed. A report needs at least one review or
        /// approve signature, so with both counts at zero an unsigned report stays open. Example:
        /// reviews 2 and approvals 0 complete a report with two reviews.
        /// </summary>
        public static bool ApplyNewWorkflowRequirements(DataGuardConfig oldConfig, DataGuardConfig newConfig)
        {
            try
            {
                using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true);

                List<SampleResultReport> reports;
                // Works in batches of 5000. Each pass saves its WorkflowComplete flags, so the
                // next query no longer matches those reports, and the loop ends on the first empty
                // batch. The one context keeps every processed report tracked across passes.
                do
                {
                    reports = ctx.SampleResultReports.Where(p => !p.WorkflowComplete && 
                                                                 (p.Signatures.Any(s => s.Action == (int) SignatureActionType.ReviewSampleResults) || p.Signatures.Any(s => s.Action == (int) SignatureActionType.ApproveSampleResults)) && 
                                                                   ((p.Signatures.Count(s => s.Action == (int) SignatureActionType.ReviewSampleResults) >= newConfig.RequiredReviewSignatures && newConfig.RequiredApproveSignatures == 0) ||
                                                                    (newConfig.RequiredApproveSignatures > 0 && p.Signatures.Count(s => s.Action == (int) SignatureActionType.ApproveSampleResults) >= newConfig.RequiredApproveSignatures))).Take(5000).ToList();
                    foreach (var report in reports)
                    {
                        report.WorkflowComplete = true;
                      
                        // The audit text uses the new config's counts.
                        var reportDetails = string.Format(DsResources.Report_SignedByRequiredAuto, newConfig.RequiredReviewSignatures, newConfig.RequiredApproveSignatures);

                        // create audit trail
                        var auditTrail = DsAuditTrail.Create(DsAuditEvent.AutoCompleteWorkflowSampleReport, ActiveSettings.Instance.CurrentUser, reportDetails, report.Name);
                        ctx.AppAudits.Add(auditTrail);
                    }

                    // Per-report events fire only when the batch save wrote rows.
                    if (ctx.SaveChanges() > 0)
                        foreach (var report in reports)
                            EventBus.OnSampleReportUpdated(null, report, DbAction.Modify);

                } while (reports.Any());

                // Raised once after all batches, even when nothing matched.
                EventBus.OnDsAuditTrailUpdated(null);
                return true;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("SampleResultReport");
                Log.Error("Error modifying sample result report", ex);
            }

            return false;
        }

        // Find imported reports that are not yet in the database (matched by creation time and name)
        //  for 18A.8g2
        public static IEnumerable<SampleResultReport> FindNewSampleReports(IEnumerable<SampleResultReport> importRecords)
        {
            // Builds one OR predicate over every (CreatedOn, Name) pair so the database is queried
            // once. The input is then filtered in memory against the keys that were found.
            using var ctx = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, proxyCreationEnabled: false, autoDetectChangesEnabled: false);

            var identifiableReports = importRecords.Select(x=> new { x.CreatedOn, x.Name }).ToList();
            var predicate = PredicateBuilder.New<SampleResultReport>();
            foreach (var importKey in identifiableReports)
                predicate.Or(existingReport => existingReport.CreatedOn == importKey.CreatedOn && existingReport.Name == importKey.Name);
            
            IQueryable<SampleResultReport> existing = ctx.SampleResultReports.AsNoTracking().Where(predicate);
            var existingKeys = existing.Select(report => new { report.CreatedOn, report.Name }).ToList();
            // Deferred: this Where runs whenever the result is enumerated, after the context is
            // disposed, but it only checks the loaded key list. Example: importing (t1, "A") and
            // (t2, "B") when (t1, "A") exists yields only (t2, "B"). Duplicates within the input
            // are all kept.
            return importRecords.Where(importReport => !existingKeys.Any(existingKey => existingKey.CreatedOn == importReport.CreatedOn && existingKey.Name == importReport.Name));
        }


    }
}
