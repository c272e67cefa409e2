/*
 * Builds a device audit report from a JSON array of audit entries. The Display settings decide
 * which optional analyzer and place columns appear, and each DeviceAuditDataRecord is filled with
 * the same Display flags.
 */
namespace SelvaRa.Objects.Report
{
    using SelvaRa.Localization;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Linq;

    public class DeviceAuditReportData : ReportDataBase
    {
        public List<string> TableHeaders { get; set; }
        public List<DeviceAuditDataRecord> Records { get; set; }

        public DeviceAuditReportData(ReportSettings settings) : base(settings)
        {
            TableHeaders = new List<string>();
            Records = new List<DeviceAuditDataRecord>();
        }

        public void Fill(string json)
        {
            FillHeaderFooter(ReportType.History);
            var jArray = JArray.Parse(json);
            // Throws on an empty array. The range uses the first and last entries in array order.
            var first = jArray.First();
            var last = jArray.Last();

            SecondaryDescription = DsResources.Report_DeviceAudits;
            TertiaryDescription = string.Format(DsResources.FromXtoY, first["date"], last["date"]);

            Settings.Css = @"
                .table thead th:nth-child(1),
                .table tbody td:nth-child(1) {
                    text-align: left;
                }
            ";
            var display = Settings.Display;

            TableHeaders.Add(DsResources.Timestamp);
            if (Settings.Display.AnalyzerName) { TableHeaders.Add(DsResources.AnalyzerName); }
            if (display.AnalyzerType) { TableHeaders.Add(DsResources.Type); }
            if (display.AnalyzerSN) { TableHeaders.Add(DsResources.SN); }
            TableHeaders.Add(DsResources.Event);
            // Event's position depends on the three analyzer flags above: it is 2 with none of
            // them shown and 5 with all three. The old and new value columns sit two and three
            // places after it.
            SetColumnProperties(TableHeaders.Count, "left", 5);
            TableHeaders.Add(DsResources.Signature);
            TableHeaders.Add(DsResources.Audit_OldValue);
            SetColumnProperties(TableHeaders.Count, "left", 5, null, 225);

            TableHeaders.Add(DsResources.Audit_NewValue);
            SetColumnProperties(TableHeaders.Count, "left", 5, null, 225);

            // Place columns are added last, after every column that gets SetColumnProperties, so
            // turning them on does not shift those positions.
            if (Settings.Display.Location) { TableHeaders.Add(DsResources.Location); }
            if (Settings.Display.Site) { TableHeaders.Add(DsResources.Site); }
            if (Settings.Display.Region) { TableHeaders.Add(DsResources.Region); }

            foreach (JToken jToken in jArray)
            {
                var record = new DeviceAuditDataRecord();
                record.Fill(jToken, Settings.Display);
                Records.Add(record);
            }
        }
    }
}
