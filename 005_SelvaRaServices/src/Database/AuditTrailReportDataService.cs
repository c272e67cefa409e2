/*
 * Reads and writes audit trail reports in the database, together with the application audit
 * entries that record each change. The instance method Fetch loads a single report and its related
 * data from the context of the instance's data source, without change tracking. The static add,
 * delete, complete and bulk-complete operations always open an HvdsDb context. Each of them stages
 * its entity changes and a DsAuditTrail entry in that one context, so a single SaveChanges commits
 * both. Only when rows were written does it raise EventBus notifications for the report and the
 * audit trail. FindNewAuditReports compares an import batch with stored reports by creation time
 * and name.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.DataAccess;
using System.Linq.Expressions;
using LinqKit;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;

// ReSharper disable once CheckNamespace
namespace SelvaRa.Services.Database
{
    /// <summary>
    /// Instance state is only the data source type passed to the base class; every static member
    /// ignores it and uses HvdsDb directly.
    /// </summary>
    public class AuditTrailReportDataService : DataServiceBase
    {
        /// <summary>
        /// Defaults to HvdsDb, so a parameterless instance reads the same database that the static
        /// methods write to.
        /// </summary>
        public AuditTrailReportDataService(DataSourceType sourceType = DataSourceType.HvdsDb) : base(sourceType)
        {
        }

        /// <summary>
        /// Fetch audit trail report
        /// </summary>
        /// <param name="reportId">Report ID</param>
        /// <param name="includeNavigations">Include foreign entities</param>
        /// <returns>Entity instance or null</returns>
        public AuditTrailReport Fetch(int reportId, bool includeNavigations = false)
        {
            try
            {
                // A new context per call keeps the returned graph independent of any later query;
                // the entities are detached once the context is disposed.
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType))
                {
                    // AsNoTracking plus the Include chain loads the whole graph in one query:
                    // signature images, each item's application audit, the device audit's analyzer
                    // type, and every analyzer history's region through location and site.
                    // SingleOrDefault yields null for an unknown ID and throws if the ID matched
                    // more than one row.
                    return context.AuditTrailReports
                        .AsQueryable()
                        .AsNoTracking()
                        .Include(p => p.Signatures.Select(s => s.Image))
                        .Include(p => p.AuditTrailReportItems.Select(s => s.AppAudit))
                        .Include(p => p.AuditTrailReportItems.Select(s => s.DeviceAudit.Analyzer.AnalyzerType))
                        .Include(p => p.AuditTrailReportItems.Select(s => s.DeviceAudit.Analyzer.AnalyzerHistories.Select(h => h.Location.Site.Region)))
                        .SingleOrDefault(p => p.AuditTrailReportId == reportId);
                }
            }
            catch (Exception)
            {
                // Unlike the static methods, a failure here is logged and then rethrown, so
                // callers must handle exceptions themselves.
                AppErrorDataService.LogFetchItemError("AuditTrailReport", DataSourceType);
                throw;
            }
        }

        /// <summary>
        /// Get a list of report names that are similar to the input.
        /// </summary>
        /// <param name="name">Report name being typed.</param>
        /// <returns>List of existing names that begin with the text.</returns>
        public static IEnumerable<string> FetchSimilarNames(string name)
        {
            var result = new List<string>();

            // The lookup always runs against HvdsDb, whatever source an instance of this class was
            // built with.
            using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
            {
                // StartsWith is translated into a prefix match in SQL; for example, typing "Week"
                // returns both "Weekly" and "Week 12" if both exist.
                result = context.AuditTrailReports
                                .Where(p => p.Name.StartsWith(name))
                                .Select(p => p.Name)
                                .ToList();
            }

            return result;
        }

        /// <summary>
        /// Create audit trail report.
        /// </summary>
        /// <param name="report">Audit trail report object.</param>
        /// <returns>True if created otherwise false.</returns>
        public static bool AddAuditReport(AuditTrailReport report)
        {
            try
            {
                // Adding the report and its audit entry to the same context lets one SaveChanges
                // insert both rows together.
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb))
                {
                    context.AuditTrailReports.Add(report);

                    var reportCount = StringFormat.FormatLabel(DsResources.Data_Count);
                    var filter = StringFormat.FormatLabel(DsResources.Filters);
                    // Newlines in the filter text become commas so the audit detail stays on one
                    // line; for example, filters "Site A" and "Site B" on separate lines become
                    // "Site A,Site B". Note the two spaces before the filter label.
                    var details = $"{reportCount} {report.Count}  {filter} {report.Filters.Replace(System.Environment.NewLine, ",")}";
                    var appAudit = DsAuditTrail.Create(DsAuditEvent.CreateAuditReport,
                                                       ActiveSettings.Instance.CurrentUser,
                                                       details,
                                                       null, // analyzer
                                                       report.Name, // reference
                                                       null, // data
                                                       null); // createdOn
                    context.AppAudits.Add(appAudit);

                    // Events fire only when at least one row was written; otherwise the method
                    // falls through and returns false.
                    if (context.SaveChanges() > 0)
                    {
                        EventBus.OnAuditReportUpdated(null, report, DbAction.Add);
                        EventBus.OnDsAuditTrailUpdated(null);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed after logging, so callers see only a false result.
                AppErrorDataService.LogAddOrUpdateError("AuditTrailReport");
                Log.Error("Error saving audit trail report", ex);
            }

            return false;
        }

        /// <summary>
        /// Delete audit trail report.
        /// </summary>
        /// <param name="report">Audit trail report object.</param>
        /// <returns>True if deleted otherwise false</returns>
        public static bool DeleteAuditReport(AuditTrailReport report)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true))
                {
                    // The report is reloaded by ID inside this context because Remove needs an
                    // instance that this context is tracking. The reassignment means the report
                    // passed to the event below is the reloaded one.
                    report = context.AuditTrailReports.SingleOrDefault(p => report.AuditTrailReportId == p.AuditTrailReportId);

                    // Staging the report and its items as deleted before SaveChanges removes them
                    // all in a single save, together with the audit entry added below.
                    context.AuditTrailReports.Remove(report);

                    // Remove all actions that were associated with audit trail report
                    foreach (var item in context.AuditTrailReportItems.Where(p => report.AuditTrailReportId == p.AuditTrailReportId))
                        context.Entry(item).State = EntityState.Deleted;

                    // The audit detail records when the deleted report was created, since the
                    // report row itself will no longer exist.
                    var createdOn = StringFormat.FormatLabel(DsResources.SampleReport_CreatedOn) + " " + DateFormatter.ToTimestamp(report.CreatedOn);
                    var appAudit = DsAuditTrail.Create(DsAuditEvent.DeleteAuditReport,
                                                       ActiveSettings.Instance.CurrentUser,
                                                       createdOn,
                                                       report.Name, // reference
                                                       null,
                                                       null,
                                                       null);
                    context.AppAudits.Add(appAudit);

                    if (context.SaveChanges() > 0)
                    {
                        EventBus.OnAuditReportUpdated(null, report, DbAction.Delete);
                        EventBus.OnDsAuditTrailUpdated(null);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogDeleteError("AuditTrailReport");
                Log.Error("Error deleting audit trail report", ex);
            }

            return false;
        }

        /// <summary>
        /// Complete workflow for audit trail report.
        /// </summary>
        /// <param name="report">Audit trail report object.</param>
        /// <param name="workflowStatus">Workflow status</param>
        /// <returns>True if updated otherwise false</returns>
        public static bool CompleteWorkflowAuditReport(AuditTrailReport report, SignatureWorkflowStatus workflowStatus)
        {
            try
            {
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true))
                {
                    // Reloading by ID attaches the report to this context; an unknown ID skips all
                    // work and the method returns false.
                    report = context.AuditTrailReports.SingleOrDefault(p => report.AuditTrailReportId == p.AuditTrailReportId);

                    if (report != null)
                    {
                        report.WorkflowComplete = true;
                        // Setting the state to Modified explicitly makes the flag change part of
                        // the save, along with the audit flags set below.
                        context.Entry(report).State = EntityState.Modified;

                        // The report type decides which side of each item gets marked as reviewed:
                        // device audits for Device reports, application audits for SelvaRa and
                        // DataPro2 reports. Any other type changes no audits but still completes
                        // the workflow.
                        switch ((AuditReportType)report.ReportTypeId)
                        {
                            case AuditReportType.Device:

                                // Mark device audits as reviewed
                                foreach (var da in report.AuditTrailReportItems.Select(p => p.DeviceAudit))
                                {
                                    da.Reviewed = true;
                                    context.Entry(da).State = EntityState.Modified;
                                }
                                break;
                            case AuditReportType.SelvaRa:
                            case AuditReportType.DataPro2:

                                // Mark application audits as reviewed
                                foreach (var audit in report.AuditTrailReportItems.Select(p => p.AppAudit))
                                {
                                    audit.Reviewed = true;
                                    context.Entry(audit).State = EntityState.Modified;
                                }
                                break;
                        }

                        // The audit detail records how many reviews and approvals the workflow
                        // required, taken from the status the caller supplied.
                        var details = string.Format(DsResources.Report_SignedByRequired, workflowStatus.Workflow.RequiredReviews, workflowStatus.Workflow.RequiredApprovals);
                        var appAudit = DsAuditTrail.Create(DsAuditEvent.CompleteWorkflowAuditReport,
                                                           ActiveSettings.Instance.CurrentUser,
                                                           details,
                                                           report.Name, // reference
                                                           null,
                                                           null,
                                                           null);
                        context.AppAudits.Add(appAudit);

                        if (context.SaveChanges() > 0)
                        {
                            EventBus.OnAuditReportUpdated(null, report, DbAction.Modify);
                            EventBus.OnDsAuditTrailUpdated(null);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("AuditTrailReport");
                Log.Error("Error modifying audit trail report", ex);
            }

            return false;
        }

        /// <summary>
        /// Apply new workflow requirements for audit trail report. This is for the 'DataGuard' menu, where reports that
        /// are already valid need to be changed.
        /// </summary>
        /// <param name="oldConfig">Old configuration</param>
        /// <param name="newConfig">New configuration</param>
        /// <returns>True if updated otherwise false</returns>
        public static bool ApplyNewWorkflowRequirements(DataGuardConfig oldConfig, DataGuardConfig newConfig)
        {
            try
            {
                // One context is shared by every batch, so entities updated in earlier passes stay
                // attached while later batches load.
                using (var context = DataServiceUtil.CreateHvContext(DataSourceType.HvdsDb, true, true))
                {
                    List<AuditTrailReport> reports;
                    // The loop ends when a query returns no rows. Reports saved as
                    // WorkflowComplete in one pass fail the !WorkflowComplete filter in the next
                    // pass, so each query moves on to reports not yet handled.
                    do
                    {
                        // Grab 5000 records at a time to avoid memory problems.
                        reports = context.AuditTrailReports
                                         .Where(p => !p.WorkflowComplete &&
                                                     (p.Signatures.Where(s => s.Action == (int)SignatureActionType.ReviewAuditTrail).Any() ||
                                                      p.Signatures.Where(s => s.Action == (int)SignatureActionType.ApproveAuditTrail).Any()) &&
                                                     ((p.Signatures.Where(s => s.Action == (int)SignatureActionType.ReviewAuditTrail).Count() >= newConfig.RequiredReviewSignatures && newConfig.RequiredApproveSignatures == 0) ||
                                                      (newConfig.RequiredApproveSignatures > 0 && p.Signatures.Where(s => s.Action == (int)SignatureActionType.ApproveAuditTrail).Count() >= newConfig.RequiredApproveSignatures)))
                                         .Take(5000)
                                         .ToList();

                        foreach (var report in reports)
                        {
                            // No explicit Modified state is set here; the changes are picked up as
                            // tracked changes on the loaded entities when SaveChanges runs.
                            report.WorkflowComplete = true;

                            switch ((AuditReportType)report.ReportTypeId)
                            {
                                case AuditReportType.Device:

                                    // Mark device audits as reviewed if not already
                                    foreach (var da in report.AuditTrailReportItems.Select(p => p.DeviceAudit))
                                    {
                                        da.Reviewed = true;
                                    }
                                    break;
                                case AuditReportType.SelvaRa:
                                case AuditReportType.DataPro2:

                                    // Mark application audits as reviewed if not already
                                    foreach (var appAudit in report.AuditTrailReportItems.Select(p => p.AppAudit))
                                    {
                                        appAudit.Reviewed = true;
                                    }
                                    break;
                            }

                            // The auto-completion audit entry records the new configuration's
                            // signature counts, not the old ones, for each report completed in the
                            // batch.
                            var details = string.Format(DsResources.Report_SignedByRequiredAuto, newConfig.RequiredReviewSignatures, newConfig.RequiredApproveSignatures);
                            var appAuditRecord = DsAuditTrail.Create(DsAuditEvent.AutoCompleteWorkflowAuditReport,
                                                               ActiveSettings.Instance.CurrentUser,
                                                               details,
                                                               report.Name, // reference
                                                               null,
                                                               null,
                                                               null);
                            context.AppAudits.Add(appAuditRecord);
                        }

                        // Each batch is saved before the next query, so the filter can see the
                        // updated WorkflowComplete values; report events fire only for a batch
                        // that wrote rows.
                        if (context.SaveChanges() > 0)
                        {
                            foreach (var report in reports)
                            {
                                EventBus.OnAuditReportUpdated(null, report, DbAction.Modify);
                            }
                        }
                    } while (reports.Any());

                    // The audit trail event is raised once after all batches, and the method
                    // returns true even when no report qualified.
                    EventBus.OnDsAuditTrailUpdated(null);

                    return true;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("AuditTrailReport");
                Log.Error("Error modifying audit trail report", ex);
            }

            return false;
        }

        /// <summary>
        /// Find new audit reports in import list.
        /// </summary>
        /// <param name="importRecords">Import collection</param>
        /// <returns>Collection of new reports that can be imported.</returns>
        public static IEnumerable<AuditTrailReport> FindNewAuditReports(IEnumerable<AuditTrailReport> importRecords)
        {
            using (var context = DataServiceUtil.CreateHvContext())
            {
                // The input is enumerated here and again in the final filter, so it should be a
                // collection that can be enumerated repeatedly.
                var importKeys = importRecords.Select(x => new { x.CreatedOn, x.Name }).ToList();

                // Each import key adds an OR branch of "same creation time and same name", so all
                // existing matches are fetched in one query rather than one query per record.
                var nameAndDatePredicate = PredicateBuilder.New<AuditTrailReport>();

                foreach (var importKey in importKeys)
                {
                    nameAndDatePredicate.Or(existingReport => existingReport.CreatedOn == importKey.CreatedOn &&
                                                              existingReport.Name == importKey.Name);
                }

                var existingReports = context.AuditTrailReports.AsNoTracking().Where(nameAndDatePredicate);

                // Only the key pairs are read from the database and materialised into a list,
                // which lets the returned query run after the context has been disposed.
                var existingKeys = existingReports.Select(report => new { report.CreatedOn, report.Name }).ToList();

                // An import record is new when no stored report has both the same CreatedOn and
                // the same Name. For example, if the import holds (A, t1) and (B, t2) and the
                // database holds (A, t1), only B is returned. The result is evaluated lazily, in
                // memory.
                return importRecords.Where(importReport => !existingKeys.Any(existingKey => existingKey.CreatedOn == importReport.CreatedOn &&
                                                                                            existingKey.Name == importReport.Name));
            }
        }
    }
}
