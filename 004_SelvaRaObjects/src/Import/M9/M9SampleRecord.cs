/*
 * Holds the readings of one sample repetition, filled from split text lines by FillTOC and
 * FillCond.
 */
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9 {
	public class M9SampleRecord {
		public int? RepNum { get; set; }
		public bool Reject { get; set; }
		public string TOC { get; set; }
		public decimal? IC { get; set; }
		public decimal? TC { get; set; }
		public string RCond { get; set; }
		public decimal? Temp { get; set; }
		public string TCond { get; set; }

		/// <summary>
		/// Needs at least five fields and reads indices 2 to 4; a shorter array leaves every
		/// property unchanged.
		/// </summary>
		public void FillTOC(string[] fields) {
			if (fields.Length >= 5) {
				TOC = fields[2];
				IC = fields[3].ToNullableDecimal();
				TC = fields[4].ToNullableDecimal();
			}
		}

		/// <summary>
		/// Same length rule as FillTOC; TCond stays text while Temp is parsed to a nullable
		/// decimal.
		/// </summary>
		public void FillCond(string[] fields) {
			if (fields.Length >= 5) {
				RCond = fields[2];
				Temp = fields[3].ToNullableDecimal();
				TCond = fields[4];
			}
		}
	}
}
