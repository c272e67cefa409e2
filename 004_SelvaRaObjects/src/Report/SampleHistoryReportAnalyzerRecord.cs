/*
 * Groups the sample history rows of one analyzer. Fill adds one SampleHistoryReportDataRecord per
 * sample, in the given order, after any rows already present.
 */
using SelvaRa.Objects.Data;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class SampleHistoryReportAnalyzerRecord
    {
        /// <summary>
        /// Fill does not touch AnalyzerHeaders, which starts empty.
        /// </summary>
        public List<string> AnalyzerHeaders { get; set; }
        public List<SampleHistoryReportDataRecord> Records { get; set; }

        public SampleHistoryReportAnalyzerRecord()
        {
            AnalyzerHeaders = new List<string>();
            Records = new List<SampleHistoryReportDataRecord>();
        }

        public void Fill(IEnumerable<SampleResult> samples)
        {
            foreach (var s in samples)
            {
                var record = new SampleHistoryReportDataRecord();
                record.Fill(s);
                Records.Add(record);
            }
        }
    }
}
