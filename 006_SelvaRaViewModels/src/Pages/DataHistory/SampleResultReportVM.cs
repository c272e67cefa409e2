/*
 * Maps one sample result report record and its signature workflow onto fixed display values for a
 * data-history list. It follows the same pattern as the audit trail report view model, but has no
 * report-type column.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    public class SampleResultReportVM : Notifier
    {
        public SampleResultReportVM(SampleResultReport report, SignatureWorkflow workflow)
        {
            SampleResultReportID = report.SampleResultReportId;
            ReportDate = DateFormatter.ToTimestamp(report.CreatedOn, "---");
            Name = report.Name;
            SampleCount = report.Count.ToString();
            CreatedBy = report.CreatedBy;
            // Produces a comma-separated list of signer full names. An empty signature collection
            // gives "".
            Signatures = string.Join(", ", report.Signatures.Select(p => p.FullName));

            // Completed reports take their status from the workflow's required reviews and
            // approvals. Pending reports pass their recorded signatures so the status reflects
            // progress.
            if (report.WorkflowComplete)
            {
                WorkflowStatus = new SignatureWorkflowStatus(workflow, workflow.RequiredReviews, workflow.RequiredApprovals);
            }
            else
            {
                WorkflowStatus = new SignatureWorkflowStatus(workflow, report.Signatures);
            }
        }

        public int SampleResultReportID { get; }
        public string ReportDate { get; }
        public string Name { get; }
        public string SampleCount { get; }
        public string CreatedBy { get; }
        public string Signatures { get; }
        public SignatureWorkflowStatus WorkflowStatus { get; }

        internal SampleResultReport Report { get; set; }
    }
}
