/*
 * Turns one device error entry from a JSON token into an HTML-ready row whose width depends on the
 * display settings and on the global DataGuard option. The details field holds JSON array text of
 * label and value pairs, which is parsed and shown in one cell as bold labels with encoded values.
 * The debug field is shown the same way when ErrorDebug is on. The optional analyzer and location
 * cells follow the same flag order as DeviceAuditDataRecord.
 */
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Formatting;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace SelvaRa.Objects.Report
{
    public class DeviceErrorDataRecord
    {
        public List<string> Values { get; set; }

        public DeviceErrorDataRecord()
        {
            Values = new List<string>();
        }

        public void Fill(JToken token, ActiveSettings.DisplaySettings settings)
        {
            Values.Add(token["date"].ToString());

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

            Values.Add(token["errorCode"].ToString());
            Values.Add(StringFormat.FallbackIfNull(token["ackDate"].ToString(), "---"));
            // Unlike the other optional cells, the acknowledging user depends on the global
            // ActiveSettings instance, not on the settings passed in.
            if (ActiveSettings.Instance.IsDataGuardEnabled)
            {
                Values.Add(StringFormat.FallbackIfNull(token["ackBy"].ToString(), "---"));
            }

            // The details value is read as text and parsed, so it must be valid JSON array text,
            // or parsing throws.
            var errorDetails = JArray.Parse(token["details"].ToString());

            var errors = new List<string>();
            foreach (var v in errorDetails)
            {
                var label = v["label"].ToString();
                var value = v["value"].ToString();
                // An entry is dropped only when both label and value are blank. For example, label
                // "Pump" with value "3" gives "<b>Pump</b> 3", while label "" with value " " gives
                // nothing.
                if (!string.IsNullOrWhiteSpace(label) || !string.IsNullOrWhiteSpace(value))
                {
                    // Both parts are HTML-encoded before the bold tag is added, so any markup in
                    // the data is shown as text.
                    errors.Add(string.Format("<b>{0}</b> {1}", WebUtility.HtmlEncode(label), WebUtility.HtmlEncode(value)));
                }
            }
            // Entries are separated by three non-breaking spaces, and no entries gives an empty
            // cell rather than "---".
            Values.Add(string.Join("&nbsp;&nbsp;&nbsp;", errors.ToArray()));

            if (settings.Location)
            {
                Values.Add(StringFormat.FallbackIfNull(token["location"].ToString(), "---"));
            }
            if (settings.Site)
            {
                Values.Add(StringFormat.FallbackIfNull(token["site"].ToString(), "---"));
            }
            if (settings.Region)
            {
                Values.Add(StringFormat.FallbackIfNull(token["region"].ToString(), "---"));
            }
            
            if (settings.ErrorDebug)
            {
                var debugDetails = JArray.Parse(token["debug"].ToString());

                var debug = new List<string>();
                foreach (var v in debugDetails)
                {
                    var label = v["label"].ToString();
                    var value = v["value"].ToString();
                    if (!string.IsNullOrWhiteSpace(label) || !string.IsNullOrWhiteSpace(value))
                    {
                        debug.Add(string.Format("<b>{0}</b> {1}", WebUtility.HtmlEncode(label), WebUtility.HtmlEncode(value)));
                    }
                }
                // Debug entries are joined with two non-breaking spaces instead of three.
                Values.Add(string.Join("&nbsp;&nbsp;", debug.ToArray()));
            }
        }
    }
}
