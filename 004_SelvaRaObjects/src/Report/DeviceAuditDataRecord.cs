/*
 * Turns one device audit entry from a JSON token into a row whose width depends on display
 * settings. Date, event, signature, old value and new value are always present. Analyzer name,
 * type and serial number sit between the date and the event, and location, site and region follow
 * at the end, each only when its flag is on.
 */
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Formatting;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class DeviceAuditDataRecord
    {
        public List<string> Values { get; set; }

        public DeviceAuditDataRecord()
        {
            Values = new List<string>();
        }

        public void Fill(JToken token, ActiveSettings.DisplaySettings settings)
        {
            Values.Add(token["date"].ToString());

            // Any header row for these records must use the same flags in the same order, or cells
            // land under the wrong columns. With all flags off the row has five cells, and with
            // all flags on it has eleven.
            if (settings.AnalyzerName)
            {
                Values.Add(token["analyzerName"].ToString());
            }
            if (settings.AnalyzerType)
            {
                Values.Add(token["analyzerType"].ToString());
            }
            if (settings.AnalyzerSN)
            {
                Values.Add(token["analyzerSN"].ToString());
            }

            Values.Add(token["event"].ToString());
            Values.Add(StringFormat.FallbackIfNull(token["signature"].ToString(), "---"));
            Values.Add(StringFormat.FallbackIfNull(token["oldValue"].ToString(), "---"));
            Values.Add(StringFormat.FallbackIfNull(token["newValue"].ToString(), "---"));
            
            if (settings.Location)
            {
                Values.Add(token["location"].ToString());
            }
            if (settings.Site)
            {
                Values.Add(token["site"].ToString());
            }
            if (settings.Region)
            {
                Values.Add(token["region"].ToString());
            }
        }
    }
}
