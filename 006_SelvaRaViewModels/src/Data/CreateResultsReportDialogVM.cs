/*
 * Builds and saves a named report over a set of sample results. The constructor proposes a name
 * from the configured prefix and the current date, adds a numeric suffix when that name is already
 * stored, and shows the sample count and filters passed in the event data. Accepting creates the
 * report with one item per sample, links it to the newest sample result, and closes the dialog
 * only when the data service reports a successful save.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelvaRa.ViewModels.Data
{
    public class CreateResultsReportDialogVM : CreateReportDialogVM
    {
        /// <summary>
        /// Kept from construction so that OnAccept can read the samples and their count.
        /// </summary>
        private CreateSampleReportDialogEventArgs _args;

        public CreateResultsReportDialogVM(CreateSampleReportDialogEventArgs e)
            : base(DsResources.Caption_CreateSamplesReport)
        {
            {
                _args = e;
                DateTime currentDateTime = DateTime.Now;
                var defaultReportPrefix = ActiveSettings.Instance.SampleResultsReportsPrefix;
                var reportName = string.Format("{0}_{1:yyyy-MM-dd}", defaultReportPrefix, currentDateTime);
                // Only an exact match with the proposed name adds a suffix; the other similar
                // names only supply the numbers already used.
                var similarReports = SampleResultReportDataService.FetchSimilarNames(reportName);
                if (similarReports.Any(p => p == reportName ))
                {
                    var maxNumberExtracted = 0;
                    // For a base name N with N and N_(2) stored, the pattern reads 2 from N_(2)
                    // and every other name gives 0, so the maximum is 2 and the name becomes
                    // N_(3); with only N stored it becomes N_(1).
                    var duplicateRegex = new Regex(reportName + @"_\((\d+)\)");
                    maxNumberExtracted = similarReports.Select(p =>
                    {
                        var duplicateInt = 0;
                        var match = duplicateRegex.Match(p);
                        // A name that does not match keeps 0; a digit run too large for int fails
                        // TryParse and also counts as 0.
                        if (match.Success && !int.TryParse(match.Groups[1].Value, out duplicateInt))
                        {
                            duplicateInt = 0;
                        }
                        return duplicateInt;
                    }).Max();
                    reportName = reportName + string.Format("_({0})", maxNumberExtracted + 1);
                }
                base.ReportName = reportName;
            }
            DialogHeader = DsResources.SampleReport_NewReport;
            Count = e.SampleCount.ToString();
            this.Filters = string.Join(Environment.NewLine, e.Filters);
            AddStandardButtons(true, true, false, DsResources.btn_CreateReport, null, null);
        }

        protected override void OnAccept()
        {
            // With DataGuard enabled the creator is the logged-in user's full name, or empty when
            // there is no user; otherwise it is the configured operator name.
            var CreatedBy = (ActiveSettings.Instance.IsDataGuardEnabled) ?
                ( ActiveSettings.Instance.CurrentUser?.FullName ?? string.Empty ) : (ActiveSettings.Instance.OperatorName ) ;

            var report = new SampleResultReport()
            {
                CreatedOn = DateTime.UtcNow,
                CreatedBy = CreatedBy,
                Name = base.ReportName,
                Filters = this.Filters,
                Count = _args.SampleCount
            };

            SampleResult lastSampleResult = null;
            foreach (var result in _args.Samples)
            {
                report.SampleResultReportItems.Add(new SampleResultReportItem()
                {
                    SampleResultReport = report,
                    SampleResultId = result.SampleResultId
                });

                // Only a strictly later Timestamp replaces the current pick, so among equal
                // timestamps the first sample seen is kept.
                if (lastSampleResult == null || lastSampleResult.Timestamp < result.Timestamp)
                {
                    lastSampleResult = result;
                }
            }

            report.SampleResultId = lastSampleResult.SampleResultId;
            // On a failed save the dialog stays open and shows an error instead of closing.
            if (SampleResultReportDataService.AddSampleReport(report))
            {
                base.OnAccept();
            }
            else
            {
                string message = DsResources.Error_FailedtoCreateSamplesReport;
                DialogEventBus.ShowError(this, message, null, true);
            }
        }
    }
}
