/*
 * Entity recording that an analyzer was at an optional location as of a given time, with a
 * nullable Crc value and links to both.
 */
using System;

namespace SelvaRa.Objects.Data
{
	public class AnalyzerHistory : ObjectBase, ICrcRecord
	{
		public override object[] GetKeyValues()
		{
			return new object[] { AnalyzerHistoryId };
		}

		/// <summary>
		/// Key 0 marks an unsaved record.
		/// </summary>
		public override bool IsNew { get { return this.AnalyzerHistoryId == 0; } }

		public int AnalyzerHistoryId { get; set; }
		public int AnalyzerId { get; set; }
		public Nullable<int> LocationId { get; set; }
		public DateTimeOffset AsOfDate { get; set; }
		public Nullable<int> Crc { get; set; }

        public virtual Analyzer Analyzer { get; set; }
        public virtual Location Location { get; set; }
	}
}
