/*
 * Assembles the data for an audit trail report: summary fields, signature rows, workflow status,
 * table headers with matching rows, and header and footer descriptions. Fill drives everything
 * from one AuditTrailReport. It hands summary fields to AuditTrailReportSummaryData and each table
 * row to AuditReportDataRecord. It reads global options from ActiveSettings.Instance and
 * per-report options from the base Settings. The report type id picks both the header set and
 * which audit object each item contributes, which keeps headers and cells aligned in count and
 * order. FillHeaderFooter runs last and uses the same type to label the report and its date range.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Extensions;
using SelvaRa.Objects.Formatting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Report
{
    public class AuditTrailReportData : ReportDataBase
    {
        public ReportLabels Labels { get; set; }
        public List<string> TableHeaders { get; set; }
        public List<AuditReportDataRecord> Records { get; set; }
        public AuditTrailReportSummaryData SummaryData { get; set; }
        public List<SignatureRecord> Signatures { get; set; }
        public string WorkflowStatus { get; set; }
        public string HandwrittenSignature { get; set; }
        public bool HasSignatures { get; set; }

        public AuditTrailReportData(ReportSettings settings)
            : base(settings)
        {
            Labels = new ReportLabels();
            TableHeaders = new List<string>();
            Records = new List<AuditReportDataRecord>();
            Signatures = new List<SignatureRecord>();
            SummaryData = new AuditTrailReportSummaryData();
        }

        /// <summary>
        /// Every list here is only appended to and never cleared, so calling Fill twice on one
        /// instance duplicates signatures, headers and rows; use one instance per report.
        /// </summary>
        public void Fill(AuditTrailReport ar)
        {
            SummaryData.Fill(ar);

            foreach (var s in ar.Signatures)
            {
                // The typed signature line carries the signer's name only when the global
                // FillSignatureLine option is on; otherwise it is an empty string.
                var sig = ActiveSettings.Instance.FillSignatureLine ? string.Format(DsResources.Export_ElectronicSignature, s.FullName) : "";
                // A null or empty comment is replaced only when FillBlankCommentLine is on, and a
                // comment made of spaces is kept as it is.
                var comment = string.IsNullOrEmpty(s.Comment) && ActiveSettings.Instance.FillBlankCommentLine ? DsResources.Export_NoComment : s.Comment;
                // A null image, null bytes or zero-length bytes all give an empty string, because
                // the lifted comparison with null is false; otherwise the bytes become a base64
                // data URI.
                var imageData = s.Image?.ImageBytes?.Length > 0 ? "data:image/jpg;base64," + Convert.ToBase64String(s.Image.ImageBytes) : string.Empty;
                // The action is cast to a nullable enum so the SignatureWorkflowDescription
                // extension can be called on it.
                var workflow = ((SignatureActionType?)s.Action).SignatureWorkflowDescription();

                Signatures.Add(new SignatureRecord
                {
                    Name = s.FullName,
                    Signature = sig,
                    SignatureImageAsBase64 = imageData,
                    Date = DateFormatter.ToTimestamp(s.Timestamp, "---"),
                    Comments = comment,
                    Reason = s.GetLocalizedReason(),
                    Workflow = workflow
                });
            }

            // The status takes both the report's own completion flag and whether any signature is
            // a review or approval of the audit trail.
            WorkflowStatus = StringFormat.GetReportWorkflowStatus(ar.WorkflowComplete, ar.Signatures.Any(p => p.Action == (int)SignatureActionType.ReviewAuditTrail || p.Action == (int)SignatureActionType.ApproveAuditTrail));

            // The handwritten signature block is included only when the report settings ask for
            // it, and null marks it as absent.
            if (Settings.IncludeSignatureBlock)
            {
                HandwrittenSignature = DsResources.Report_HandwrittenSignature;
            }
            else
            {
                HandwrittenSignature = null;
            }
            // This is true when there is at least one electronic signature or the handwritten
            // block; for example, zero signatures with the block enabled still gives true.
            HasSignatures = Signatures.Any() || HandwrittenSignature != null;

            // A report type other than the three handled cases leaves TableHeaders and Records
            // empty.
            switch ((AuditReportType)ar.ReportTypeId)
            {
                case AuditReportType.Device:
                    TableHeaders.AddRange(new List<string>() { DsResources.Timestamp, DsResources.Type, DsResources.SN, DsResources.Event, DsResources.Signature, DsResources.Audit_OldValue, DsResources.Audit_NewValue });
                    // Device reports read only the DeviceAudit of each item, so every item here
                    // must carry one.
                    foreach (var r in ar.AuditTrailReportItems.Select(p => p.DeviceAudit))
                    {
                        var record = new AuditReportDataRecord();
                        record.Fill(r);
                        Records.Add(record);
                    }
                    break;
                case AuditReportType.DataPro2:
                // DataPro2 and SelvaRa reports share one eight-column layout, and
                // AuditReportDataRecord takes the event name from each audit's own application
                // type.
                case AuditReportType.SelvaRa:
                    TableHeaders.AddRange(new List<string>() { DsResources.Timestamp, DsResources.Code, DsResources.Event, DsResources.Details, DsResources.Audit_OldValue, DsResources.Audit_NewValue, DsResources.Signature, DsResources.Comments });
                    foreach (var r in ar.AuditTrailReportItems.Select(p => p.AppAudit))
                    {
                        var record = new AuditReportDataRecord();
                        record.Fill(r);
                        Records.Add(record);
                    }
                    break;
            }

            FillHeaderFooter(ar);
        }

        /// <summary>
        /// The base FillHeaderFooter runs first, and this method then sets the secondary and
        /// tertiary descriptions from the report type.
        /// </summary>
        public void FillHeaderFooter(AuditTrailReport ar)
        {
            FillHeaderFooter(ReportType.Audit_Report);

            switch ((AuditReportType)ar.ReportTypeId)
            {
                case AuditReportType.Device:
                    SecondaryDescription = $"{DsResources.AuditReport_Device} {DsResources.AuditReport_Audits}";
                    // The range runs from the earliest to the latest item timestamp, whatever the
                    // item order, and is shown through FromXtoY.
                    var latestD = ar.AuditTrailReportItems.Select(p => p.DeviceAudit.TimeStamp).Max();
                    var earliestD = ar.AuditTrailReportItems.Select(p => p.DeviceAudit.TimeStamp).Min();
                    TertiaryDescription = string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(earliestD, "---"), DateFormatter.ToTimestamp(latestD, "---"));
                    break;
                case AuditReportType.DataPro2:
                    SecondaryDescription = $"{DsResources.AuditReport_DataPro2} {DsResources.AuditReport_Audits}";
                    var latestPro = ar.AuditTrailReportItems.Select(p => p.AppAudit.Timestamp).Max();
                    var earliestPro = ar.AuditTrailReportItems.Select(p => p.AppAudit.Timestamp).Min();
                    TertiaryDescription = string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(earliestPro, "---"), DateFormatter.ToTimestamp(latestPro, "---"));
                    break;
                case AuditReportType.SelvaRa:
                    SecondaryDescription = $"{DsResources.AuditReport_SelvaRa} {DsResources.AuditReport_Audits}";
                    var latestDs = ar.AuditTrailReportItems.Select(p => p.AppAudit.Timestamp).Max();
                    var earliestDS = ar.AuditTrailReportItems.Select(p => p.AppAudit.Timestamp).Min();
                    TertiaryDescription = string.Format(DsResources.FromXtoY, DateFormatter.ToTimestamp(earliestDS, "---"), DateFormatter.ToTimestamp(latestDs, "---"));
                    break;
            }
        }
    }
}
