/*
 * Keeps one sample result for the sample history report together with its TOC and conductivity
 * readings, stored as value and limit-flag pairs. Fill stores the result and appends the pairs,
 * but it does not touch Values, SecondRow or Props.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class SampleHistoryDataRecord
    {
        public List<string> Values { get; set; }
        public List<string> SecondRow { get; set; }
        public bool ShowSecondRow { get; set; }
        /// <summary>
        /// JsonIgnore keeps the readings and the result out of Newtonsoft serialization, so only
        /// the string lists and ShowSecondRow are written.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<decimal?[]> TocValues { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public List<decimal?[]> CondValues { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public SampleResult SampleResult { get; set; }
        public List<string> Props { get; set; }

        public SampleHistoryDataRecord()
        {
            Values = new List<string>();
            SecondRow = new List<string>();
            Props = new List<string>();
            TocValues = new List<decimal?[]>();
            CondValues = new List<decimal?[]>();
        }

        public void Fill(SampleResult sr)
        {
            SampleResult = sr;
            // Each pair holds a reading and the shared LimitFlags, in the order TOC, IC, TC, so
            // after one Fill index 1 is the IC pair.
            TocValues.AddRange(new List<decimal?[]>()
            {
                new decimal?[]{ sr.TOC, sr.LimitFlags },
                new decimal?[]{ sr.IC, sr.LimitFlags },
                new decimal?[]{ sr.TC, sr.LimitFlags}
            });

            // Five conductivity pairs follow in the order RCond, Temp, TCond, Res, TRes, each
            // carrying the same flags.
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
