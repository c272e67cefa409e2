/*
 * Turns one audit trail report record and its signature workflow into read-only display values for
 * a data-history list. All values are computed once in the constructor, and none of them change
 * afterwards.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    public class AuditTrailReportVM : Notifier
    {
        public AuditTrailReportVM(AuditTrailReport report, SignatureWorkflow workflow)
        {
            AuditTrailReportID = report.AuditTrailReportId;
            ReportDate = DateFormatter.ToTimestamp(report.CreatedOn, "---");
            Name = report.Name;
            AuditCount = report.Count.ToString();
            CreatedBy = report.CreatedBy;
            // Joins the signers' full names with ", ". A report with no signatures produces an
            // empty string.
            Signatures = string.Join(", ", report.Signatures.Select(p => p.FullName));
            // Casts the stored numeric type id to AuditReportType so the enum's GetName() supplies
            // the display text.
            ReportType = ((AuditReportType)report.ReportTypeId).GetName();

            // A completed workflow is shown using the workflow's own required review and approval
            // counts. An incomplete one is built from the signatures actually on the report.
            if (report.WorkflowComplete)
            {
                WorkflowStatus = new SignatureWorkflowStatus(workflow, workflow.RequiredReviews, workflow.RequiredApprovals);
            }
            else
            {
                WorkflowStatus = new SignatureWorkflowStatus(workflow, report.Signatures);
            }
        }

        public int AuditTrailReportID { get; }
        public string ReportDate { get; }
        public string Name { get; }
        public string AuditCount { get; }
        public string CreatedBy { get; }
        public string Signatures { get; }
        public string ReportType { get; }
        public SignatureWorkflowStatus WorkflowStatus { get; }

        internal AuditTrailReport Report { get; set; }
    }
}
