/*
 * Builds an application error report from a JSON array of error entries, titled with the
 * application's name and the entries' date range. Fill declares seven fixed columns, sets their
 * alignment through CSS, and turns each array element into an AppErrorDataRecord in array order.
 */
namespace SelvaRa.Objects.Report
{
    using SelvaRa.Localization;
    using SelvaRa.Objects.Data.Constants;
    using SelvaRa.Objects.Formatting;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Linq;

    public class AppErrorReportData : ReportDataBase
    {
        private AppType _appType;

        public List<string> TableHeaders { get; set; }
        public List<AppErrorDataRecord> Records { get; set; }

        public AppErrorReportData(ReportSettings settings, AppType appType) : base(settings)
        {
            TableHeaders = new List<string>();
            Records = new List<AppErrorDataRecord>();
            _appType = appType;
        }

        public void Fill(string json)
        {
            FillHeaderFooter(ReportType.History);

            var jArray = JArray.Parse(json);
            // An empty array makes First() throw. The date range is read from the first and last
            // elements without any sorting.
            var first = jArray.First();
            var last = jArray.Last();

            SecondaryDescription = string.Format(DsResources.Report_AppErrors, _appType.GetName());
            TertiaryDescription = string.Format(DsResources.FromXtoY, first["date"], last["date"]);

            TableHeaders.AddRange(new List<string>
            {
                DsResources.Timestamp,
                DsResources.Computer,
                DsResources.Operator,
                DsResources.Code,
                DsResources.ErrorMessage,
                DsResources.AcknowledgedDate,
                DsResources.AcknowledgedBy,
            });

            // The more specific nth-child rules override the general centring. Column 1
            // (timestamp) is left-aligned, and nth-child(-n+3) keeps columns 1 to 3 (timestamp,
            // computer, operator) on one line. Column 5, the error message, wraps long words and
            // is left-aligned. These positions follow the header order above, so reordering the
            // headers needs matching CSS changes.
            Settings.Css = @"
                .table thead th,
                .table tbody td {
                    text-align: center;
                }

                .table thead th:nth-child(1),
                .table tbody td:nth-child(1) {
                    text-align: left;
                }

                .table tbody td:nth-child(-n+3) {
                    white-space: nowrap;
                }

                .table tbody td:nth-child(5) {
                    overflow-wrap: break-word;
                    text-align:left;
                }
            ";

            foreach (var jToken in jArray)
            {
                var record = new AppErrorDataRecord();
                record.Fill(jToken);
                Records.Add(record);
            }
        }
    }
}
