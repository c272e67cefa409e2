/*
 * Links one report, by its int SampleResultReportId, to one sample result, by its long
 * SampleResultId; GetKeyValues returns the long item id as the single key, and IsNew compares it
 * with 0.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class SampleResultReportItem : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { SampleResultReportItemId };
        }

        public override bool IsNew
        {
            get { return SampleResultReportItemId == 0; }
        }
        public long SampleResultReportItemId { get; set; }
        public int SampleResultReportId { get; set; }
        public long SampleResultId { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual SampleResult SampleResult { get; set; }
        public virtual SampleResultReport SampleResultReport { get; set; }
    }
}
