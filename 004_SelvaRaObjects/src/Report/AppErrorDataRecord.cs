/*
 * Copies seven fields of an application error entry from a JSON token into Values as plain text,
 * in a fixed column order, with no encoding and no fallback.
 */
using SelvaRa.Objects.Formatting;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class AppErrorDataRecord
    {
        public List<string> Values { get; set; }

        public AppErrorDataRecord()
        {
            Values = new List<string>();
        }

        public void Fill(JToken token)
        {
            // Each key must exist, because a missing key yields a null token and ToString then
            // throws.
            Values.Add(token["date"].ToString());
            Values.Add(token["computerName"].ToString());
            Values.Add(token["operator"].ToString());
            Values.Add(token["errorCode"].ToString());
            Values.Add(token["errorMessage"].ToString());
            Values.Add(token["ackDate"].ToString());
            Values.Add(token["ackBy"].ToString());
        }
    }
}
