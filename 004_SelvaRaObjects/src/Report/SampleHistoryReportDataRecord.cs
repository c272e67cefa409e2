/*
 * Holds one sample result for the sample history report, with its TOC and conductivity readings
 * each paired with the result's limit flags. Only Values is serialized, because the readings and
 * the result carry JsonIgnore. Fill leaves Values untouched.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class SampleHistoryReportDataRecord
    {
        public List<string> Values { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public List<decimal?[]> TocValues { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public List<decimal?[]> CondValues { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public SampleResult SampleResult { get; set; }

        public SampleHistoryReportDataRecord()
        {
            Values = new List<string>();
            TocValues = new List<decimal?[]>();
            CondValues = new List<decimal?[]>();
        }

        public void Fill(SampleResult sr)
        {
            SampleResult = sr;
            // The pairs follow the order TOC, IC, TC, and every pair shares the same LimitFlags
            // value.
            TocValues.AddRange(new List<decimal?[]>()
            {
                new decimal?[]{ sr.TOC, sr.LimitFlags },
                new decimal?[]{ sr.IC, sr.LimitFlags },
                new decimal?[]{ sr.TC, sr.LimitFlags}
            });

            // Five pairs follow in the order RCond, Temp, TCond, Res, TRes. Fill appends, so a
            // second call doubles both lists.
            CondValues.AddRange(new List<decimal?[]>()
            {
                new decimal?[]{ sr.RCond, sr.LimitFlags },
                new decimal?[]{ sr.Temp, sr.LimitFlags },
                new decimal?[]{ sr.TCond, sr.LimitFlags},
                new decimal?[]{ sr.Res, sr.LimitFlags},
                new decimal?[]{ sr.TRes, sr.LimitFlags },
            });

        }
    }
}
