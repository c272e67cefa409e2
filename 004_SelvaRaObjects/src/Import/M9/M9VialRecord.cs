/*
 * Holds the settings, statistics and result fields of one vial, with its sample repetitions and
 * summary lines kept in two lists. FillTOCStats and FillCondStats each take a nine-value list laid
 * out as three averages, then three standard deviations, then three relative standard deviations.
 * Any other list length is ignored, so the fields keep their previous values.
 */
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9 {
	public class M9VialRecord {
		public string SampleName { get; set; }
		public string Concentration { get; set; }
		public SampleType? SampleTypeId { get; set; }
		public int? RepetitionCount { get; set; }
		public int? RejectionCount { get; set; }
		public decimal? AcidFlowRate { get; set; }
		public decimal? OxidizerFlowRate { get; set; }
		public bool ICR { get; set; }
		public bool UVLamp { get; set; }
		public bool Acidified { get; set; }
		public decimal? TOCAvg { get; set; }
		public decimal? TOCStd { get; set; }
		public decimal? TOCRsd { get; set; }
		public decimal? ICAvg { get; set; }
		public decimal? ICStd { get; set; }
		public decimal? ICRsd { get; set; }
		public decimal? TCAvg { get; set; }
		public decimal? TCStd { get; set; }
		public decimal? TCRsd { get; set; }
		public decimal? RCondAvg { get; set; }
		public decimal? RCondStd { get; set; }
		public decimal? RCondRsd { get; set; }
		public decimal? TempAvg { get; set; }
		public decimal? TempStd { get; set; }
		public decimal? TempRsd { get; set; }
		public decimal? TCondAvg { get; set; }
		public decimal? TCondStd { get; set; }
		public decimal? TCondRsd { get; set; }
		public decimal? Expected { get; set; }
		public decimal? PercDiff { get; set; }
		public decimal? Adjusted { get; set; }
		public bool Passed { get; set; }

		/// <summary>
		/// Paired with LinearCoefficient and RefTemperature, which hold the values used with the
		/// chosen conductivity algorithm.
		/// </summary>
		public VialCondAlgorithm CondAlgorithmEnum { get; set; }
		public decimal? LinearCoefficient { get; set; }
		public decimal? RefTemperature { get; set; }

		public List<M9SampleRecord> SampleRecords { get; set; }
		public List<string> SummaryRecords { get; set; }

		/// <summary>
		/// Creates both lists so callers can append sample rows and summary text without null
		/// checks.
		/// </summary>
		public M9VialRecord() {
			SampleRecords = new List<M9SampleRecord>();
			SummaryRecords = new List<string>();
		}

		/// <summary>
		/// Only a list of exactly nine entries is copied: positions 0 to 2 are TOC, IC and TC
		/// averages, 3 to 5 their standard deviations and 6 to 8 their relative standard
		/// deviations; null entries copy through as null.
		/// </summary>
		public void FillTOCStats(List<decimal?> fields) {
			if (fields.Count == 9) {
				TOCAvg = fields[0];
				ICAvg = fields[1];
				TCAvg = fields[2];
				// Std:
				TOCStd = fields[3];
				ICStd = fields[4];
				TCStd = fields[5];
				// RSD:
				TOCRsd = fields[6];
				ICRsd = fields[7];
				TCRsd = fields[8];
			}
		}

		/// <summary>
		/// Same nine-position layout as FillTOCStats, ordered RCond, Temp, TCond within each group;
		/// any other count leaves the conductivity fields unchanged.
		/// </summary>
		public void FillCondStats(List<decimal?> fields) {
			if (fields.Count == 9) {
				RCondAvg = fields[0];
				TempAvg = fields[1];
				TCondAvg = fields[2];
				// Std:
				RCondStd = fields[3];
				TempStd = fields[4];
				TCondStd = fields[5];
				// RSD:
				RCondRsd = fields[6];
				TempRsd = fields[7];
				TCondRsd = fields[8];
			}
		}
	}
}
