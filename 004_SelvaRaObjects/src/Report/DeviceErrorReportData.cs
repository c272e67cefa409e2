/*
 * Builds a device error report from a JSON array of error entries. Unlike the other history
 * reports, it checks for an empty array; in that case only the CSS is set, and no header, footer,
 * descriptions, columns or records are produced. Which columns appear depends on the Display
 * settings and, for the acknowledging user, on the application-wide DataGuard setting.
 */
namespace SelvaRa.Objects.Report
{
    using SelvaRa.Localization;
    using SelvaRa.Objects.Application.Settings;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using System.Linq;

    public class DeviceErrorReportData : ReportDataBase
    {
        public List<string> TableHeaders { get; set; }
        public List<DeviceErrorDataRecord> Records { get; set; }

        public DeviceErrorReportData(ReportSettings settings) : base(settings)
        {
            TableHeaders = new List<string>();
            Records = new List<DeviceErrorDataRecord>();
        }

        public void Fill(string json)
        {
            var jArray = JArray.Parse(json);

            // Set before the emptiness check, so it applies even to an empty report. It keeps the
            // first column, the timestamp, on one line.
            Settings.Css = ".table > tbody td:nth-child(1) { white-space: nowrap; } ";

            if (jArray.Count > 0)
            {
                FillHeaderFooter(ReportType.History);
                var first = jArray.First();
                var last = jArray.Last();

                SecondaryDescription = DsResources.Report_DeviceErrors;
                TertiaryDescription = string.Format(DsResources.FromXtoY, first["date"], last["date"]);

                TableHeaders.Add(DsResources.Timestamp);
                if (Settings.Display.AnalyzerName) { TableHeaders.Add(DsResources.AnalyzerName); }
                if (Settings.Display.AnalyzerType) { TableHeaders.Add(DsResources.Type); }
                if (Settings.Display.AnalyzerSN) { TableHeaders.Add(DsResources.SN); }
                TableHeaders.Add(DsResources.Code);
                TableHeaders.Add(DsResources.AcknowledgedDate);
                // Read from the global ActiveSettings singleton, not from this report's settings,
                // so the column follows the current application configuration.
                if (ActiveSettings.Instance.IsDataGuardEnabled) { TableHeaders.Add(DsResources.AcknowledgedBy); }
                TableHeaders.Add(DsResources.Details);

                // Count here is the position of Details. It is 4 with no analyzer columns and
                // DataGuard off, 5 with DataGuard on, and up to 8 with everything shown.
                SetColumnProperties(TableHeaders.Count, "left", 5);

                if (Settings.Display.Location) { TableHeaders.Add(DsResources.Location); }
                if (Settings.Display.Site) { TableHeaders.Add(DsResources.Site); }
                if (Settings.Display.Region) { TableHeaders.Add(DsResources.Region); }
                if (Settings.Display.ErrorDebug) { TableHeaders.Add(DsResources.Debug); }

                foreach (JToken jToken in jArray)
                {
                    var record = new DeviceErrorDataRecord();
                    record.Fill(jToken, Settings.Display);
                    Records.Add(record);
                }
            }
        }
    }
}
