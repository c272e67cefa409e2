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
			// Samples is enumerated several times (first, last, then the record loop), so a lazy
			// sequence runs more than once.
			SampleResult first = samples.FirstOrDefault();
			SampleResult last = samples.LastOrDefault();
			SecondaryDescription = DsResources.Data_SampleResults;
            if (last != null && first != null)
            {
				// The last sample goes into the "from" slot and the first into the "to" slot,
				// which suits input sorted newest first; with one sample both ends are the same.
				TertiaryDescription = string.Format(FromXtoY,
                    DateFormatter.ToTimestamp(last.Timestamp, "---"),
                    DateFormatter.ToTimestamp(first.Timestamp, "---"));
			}
        }
    }
}
