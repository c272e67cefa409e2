/*
 * Builds one audit table row from either an application audit or a device audit. The application
 * overload fills eight cells for DataPro2 and SelvaRa audits, matching the eight application
 * headers in AuditTrailReportData. The device overload fills seven cells, matching the device
 * headers. Optional text goes through FallbackIfNull and timestamps through
 * DateFormatter.ToTimestamp, both with "---" as the fallback.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.DataPro.Constants;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class AuditReportDataRecord
    {
        public List<string> Values { get; set; }

        public AuditReportDataRecord()
        {
            Values = new List<string>();
        }

        public void Fill(AppAudit audit)
        {
            Values.Add(DateFormatter.ToTimestamp(audit.Timestamp, "---"));
            // The raw numeric action id fills the code column, and the switch below reuses it as
            // an enum value to look up the event name.
            Values.Add(audit.ActionId.ToString());
            // An application type other than DataPro2 or SelvaRa adds no event name, which
            // shifts the remaining cells one column left.
            switch ((AppType)audit.AppTypeId)
            {
                case AppType.DataPro2:
                    Values.Add(EnumNames.GetName((DpAuditEvent)audit.ActionId));
                    break;
                case AppType.SelvaRa:
                    Values.Add(EnumNames.GetName((DsAuditEvent)audit.ActionId));
                    break;
            }
            Values.Add(StringFormat.FallbackIfNull(audit.Details, "---"));
            Values.Add(StringFormat.FallbackIfNull(audit.OldValue, "---"));
            Values.Add(StringFormat.FallbackIfNull(audit.NewValue, "---"));
            Values.Add(StringFormat.FallbackIfNull(audit.FullName, "---"));
            Values.Add(StringFormat.FallbackIfNull(audit.Comments, "---"));
        }

        public void Fill(DeviceAudit audit)
        {
            Values.Add(DateFormatter.ToTimestamp(audit.TimeStamp, "---"));
            Values.Add(EnumNames.GetName(audit.Analyzer.AnalyzerTypeEnum));
            Values.Add(StringFormat.FallbackIfNull(audit.Analyzer.SerialNumber, "---"));
            // The event name is looked up from the analyzer type together with the action id, not
            // from the id alone.
            Values.Add(StringFormat.GetAuditName(audit.Analyzer.AnalyzerTypeEnum, audit.ActionId));
            Values.Add(StringFormat.FallbackIfNull(audit.FullName, "---"));
            Values.Add(StringFormat.FallbackIfNull(audit.OldValue, "---"));
            Values.Add(StringFormat.FallbackIfNull(audit.NewValue, "---"));
        }
    }
}
