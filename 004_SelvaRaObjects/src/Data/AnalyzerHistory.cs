/*
 * Records where an analyzer stood from a given date onward, through an optional LocationId. Site
 * and Region are not stored here; they are read through the Location chain.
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

        public override bool IsNew => AnalyzerHistoryId == 0;

        public int AnalyzerHistoryId { get; set; }
        public int AnalyzerId { get; set; }
        public int? LocationId { get; set; }
        public DateTimeOffset AsOfDate { get; set; }
        public int? Crc { get; set; }

        public virtual Analyzer Analyzer { get; set; }
        public virtual Location Location { get; set; }

        /// <summary>
        /// Site and Region are null whenever Location, or any link after it, is null.
        /// </summary>
        public virtual Site Site => Location?.Site;

        public virtual Region Region => Location?.Site?.Region;

        public AnalyzerHistory()
        {
        }
    }
}
