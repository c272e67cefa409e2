/*
 * Turns one application audit entry, given as a JSON token, into a row of eight display strings
 * for an HTML report. The date, code and event are copied as text. The five free-text cells are
 * HTML-encoded, have their line breaks turned into <br /> tags, and are then passed through
 * FallbackIfNull with "---".
 */
using SelvaRa.Objects.Formatting;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;

namespace SelvaRa.Objects.Report
{
    public class AppAuditDataRecord
    {
        public List<string> Values { get; set; }

        public AppAuditDataRecord()
        {
            Values = new List<string>();
        }

        public void Fill(JToken token)
        {
            // A missing key makes the indexer return null and ToString throw, so every key read
            // here must be present in the token.
            Values.Add(token["date"].ToString());
            Values.Add(token["eventCode"].ToString());
            Values.Add(token["event"].ToString());
            Values.Add(StringFormat.FallbackIfNull(ToHtmlLines(token["details"].ToString()), "---"));
            Values.Add(StringFormat.FallbackIfNull(ToHtmlLines(token["oldValue"].ToString()), "---"));
            Values.Add(StringFormat.FallbackIfNull(ToHtmlLines(token["newValue"].ToString()), "---"));
            Values.Add(StringFormat.FallbackIfNull(ToHtmlLines(token["signature"].ToString()), "---"));
            Values.Add(StringFormat.FallbackIfNull(ToHtmlLines(token["comments"].ToString()), "---"));
        }

        private static string ToHtmlLines(string text)
        {
            // Encoding runs first so the inserted tags stay markup: "a<b\r\nc" becomes "a&lt;b<br
            // />c". A lone "\n" is left unchanged.
            return WebUtility.HtmlEncode(text).Replace("\r\n", "<br />");
        }
    }
}
