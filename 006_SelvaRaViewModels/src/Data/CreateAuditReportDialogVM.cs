/*
 * Prepares and saves an audit trail report from the audits passed in the event args. The
 * constructor proposes a unique default name, fills the summary fields and adds the dialog
 * buttons. Setting ReportName runs the base class name validation. On accept, OnAccept builds an
 * AuditTrailReport with one item per selected audit and hands it to AuditTrailReportDataService.
 * The base accept continues only when that save reports success.
 */
using SelvaRa.Library.Data.Validation;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelvaRa.ViewModels.Data
{
    public class CreateAuditReportDialogVM : CreateReportDialogVM
    {
        /// <summary>
        /// Kept for OnAccept, which reads the audit count, report type and audit lists from it.
        /// </summary>
        private CreateAuditReportDialogEventArgs _args;

        public CreateAuditReportDialogVM(CreateAuditReportDialogEventArgs e)
            : base(DsResources.Caption_CreateAuditReport)
        {
            _args = e;
            var date = DateTime.Now;
            var prefix = ActiveSettings.Instance.AuditTrailReportsPrefix;
            // The default name is the configured prefix followed by the local date, as
            // prefix_yyyy-MM-dd.
            var reportName = string.Format("{0}_{1:yyyy-MM-dd}", prefix, date);
            var results = AuditTrailReportDataService.FetchSimilarNames(reportName);
            // A suffix is added only when a stored name equals the default exactly; names that are
            // merely similar leave it unchanged.
            var duplicateInName = results.Any(p => p == reportName);
            if (duplicateInName)
            {
                int postFix = 0;
                Regex duplicateRegex = new Regex($"{Regex.Escape(reportName)}_\\((\\d+)\\)");
                // Each similar name yields the n of a _(n) suffix, or 0 when it has none or n does
                // not fit in an int. Max cannot fail on empty input, because the exact match is in
                // results. For example, names base, base_(1) and base_(3) give 3, so the new name
                // is base_(4); if only base exists, the result is base_(1).
                postFix = results.Select(p =>
                {
                    var number = 0;
                    var duplicateMatch = duplicateRegex.Match(p);
                    if (duplicateMatch.Success && !int.TryParse(duplicateMatch.Groups[1].Value, out number))
                        number = 0;
                    return number;
                }).Max();

                reportName += string.Format("_({0})", postFix + 1);
            }

            ReportName = reportName;
            DialogHeader = DsResources.AuditReport_NewReport;
            Count = e.AuditCount.ToString();
            Filters = String.Join(Environment.NewLine, e.Filters);

            this.AddStandardButtons(true, true, false, DsResources.btn_CreateReport);
        }

        protected override void OnAccept()
        {
            // With DataGuard enabled, the logged-in user's full name is recorded, or an empty
            // string when no user is set; otherwise the operator name from settings is used.
            var createdBy = ActiveSettings.Instance.IsDataGuardEnabled ?
                ActiveSettings.Instance.CurrentUser?.FullName ?? string.Empty
                : ActiveSettings.Instance.OperatorName;

            // CreatedOn is stored in UTC, while the default name was built from the local date.
            var report = new AuditTrailReport()
            {
                CreatedOn = DateTime.UtcNow,
                CreatedBy = createdBy,
                Name = ReportName,
                Filters = this.Filters,
                Count = _args.AuditCount,

                ReportTypeId = (int)_args.ReportType
            };

            // Device reports link DeviceAudits by DeviceAuditId, and SelvaRa and DataPro2 reports
            // link AppAudits by AppAuditId. Any other type saves a report with no items.
            switch (_args.ReportType)
            {
                case AuditReportType.Device:
                    foreach (var audit in _args.DeviceAudits)
                        report.AuditTrailReportItems.Add(new AuditTrailReportItem() { AuditTrailReport = report, DeviceAuditId = audit.DeviceAuditId });
                    break;

                case AuditReportType.SelvaRa:
                case AuditReportType.DataPro2:
                    foreach (var audit in _args.AppAudits)
                        report.AuditTrailReportItems.Add(new AuditTrailReportItem() { AuditTrailReport = report, AppAuditId = audit.AppAuditId });
                    break;
            }

            // The base accept runs only after a successful save; on failure an error is shown and
            // the base accept is skipped.
            if (AuditTrailReportDataService.AddAuditReport(report))
                base.OnAccept();
            else
                DialogEventBus.ShowError(this, DsResources.Error_FailedtoCreateAuditReport);
        }
    }
}
