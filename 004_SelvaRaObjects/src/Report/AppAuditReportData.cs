/*
 * Builds an application audit-trail report from a JSON array of audit entries. Fill sets the
 * shared header and footer, titles the report with the application's name and the entries' date
 * range, declares eight columns, and turns each array element into one AppAuditDataRecord in array
 * order. The lists are only ever appended to, so calling Fill twice would duplicate the headers
 * and records.
 */
namespace SelvaRa.Objects.Report
{
    using SelvaRa.Localization;
    using SelvaRa.Objects.Data.Constants;
    using SelvaRa.Objects.Formatting;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Linq;

    public class AppAuditReportData : ReportDataBase
    {
        /// <summary>
        /// Used only to put the application's name into the secondary description.
        /// </summary>
        private AppType _appType;

        public List<string> TableHeaders { get; set; }
        public List<AppAuditDataRecord> Records { get; set; }

        public AppAuditReportData(ReportSettings settings, AppType appType) : base(settings)
        {
            TableHeaders = new List<string>();
            Records = new List<AppAuditDataRecord>();
            _appType = appType;
        }

        public void Fill(string json)
        {
            FillHeaderFooter(ReportType.History);

            Settings.Css = @"
                .table thead th:nth-child(1),
                .table tbody td:nth-child(1) {
                    text-align: left;
                }
            ";

            var jArray = JArray.Parse(json);
            // First() throws on an empty array, so at least one entry is required. The range uses
            // the first and last elements as given, so it matches the real time span only if the
            // JSON is sorted by date.
            var first = jArray.First();
            var last = jArray.Last();

            SecondaryDescription = string.Format(DsResources.Report_AppAudits, _appType.GetName());
            TertiaryDescription = string.Format(DsResources.FromXtoY, first["date"], last["date"]);

            TableHeaders.Add(DsResources.Timestamp);
            TableHeaders.Add(DsResources.Code);
            TableHeaders.Add(DsResources.Event);
            TableHeaders.Add(DsResources.Details);
            // Count is read right after each Add, so it equals the position of the column just
            // added: 4 here for Details, then 5, 6 and 8 for old value, new value and comments.
            SetColumnProperties(TableHeaders.Count, "left", 5, null, 175);
            TableHeaders.Add(DsResources.Audit_OldValue);
            SetColumnProperties(TableHeaders.Count, "left", 5, null, 175);

            TableHeaders.Add(DsResources.Audit_NewValue);
            SetColumnProperties(TableHeaders.Count, "left", 5, null, 175);

            TableHeaders.Add(DsResources.Signature);

            TableHeaders.Add(DsResources.Comments);
            SetColumnProperties(TableHeaders.Count, "left", 5, null, 175);

            foreach (var jToken in jArray)
            {
                var record = new AppAuditDataRecord();
                record.Fill(jToken);
                Records.Add(record);
            }
        }
    }
}
