using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using static SelvaRa.Localization.DsResources;

namespace SelvaRa.Objects.Report
{
    public class SamplesReportData : ReportDataBase
    {
		public List<string> TableHeaders { get; set; }

        public List<SampleHistoryDataRecord> Records { get; set; }

        [JsonIgnore]
        public IEnumerable<SampleResult> Samples { get; set; }

		public SamplesReportData(ReportSettings settings) : base(settings)
		{
			this.TableHeaders = new List<string>();
			this.Records = new List<SampleHistoryDataRecord>();
		}

		public void Fill(IEnumerable<SampleResult> samples)
		{
			FillHeaderFooter(samples);
			foreach (var res in samples)
			{
				var record = new SampleHistoryDataRecord();
				record.Fill(res);
				this.Records.Add(record);
			}
		}

        public void FillHeaderFooter(IEnumerable<SampleResult> samples)
        {
            this.FillHeaderFooter(ReportType.Sample_History);
			// Samples is enumerated more than once (the ordering here, then the record loop), so a
			// lazy sequence runs more than once.
			// The earliest and latest by timestamp, whatever order the caller sorted the samples
			// in; the paged chart passes two nulls when it has no page.
			var ordered = samples.OrderBy(p => p?.Timestamp).ToList();
			SampleResult first = ordered.FirstOrDefault();
			SampleResult last = ordered.LastOrDefault();
			SecondaryDescription = DsResources.Data_SampleResults;
            if (last != null && first != null)
            {
				// The earliest sample goes into the "from" slot and the latest into the "to" slot;
				// with one sample both ends are the same.
				TertiaryDescription = string.Format(FromXtoY,
                    DateFormatter.ToTimestamp(first.Timestamp, "---"),
                    DateFormatter.ToTimestamp(last.Timestamp, "---"));
			}
        }
    }
}
