/*
 * Holds one sample result report row: its scalar columns, its key for ObjectBase, and links to a
 * sample result, its report items and its signatures. The constructor starts both collections as
 * empty sets, so code can add to them at once without a null check.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class SampleResultReport : ObjectBase, ICrcRecord
    {
        public SampleResultReport()
        {
            SampleResultReportItems = new HashSet<SampleResultReportItem>();
            Signatures = new HashSet<Signature>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { SampleResultReportId };
        }

        /// <summary>
        /// IsNew is true only while SampleResultReportId still holds its int default of 0; any
        /// other value, negative ones included, counts as not new.
        /// </summary>
        public override bool IsNew
        {
            get { return SampleResultReportId == 0; }
        }
        public int SampleResultReportId { get; set; }
        public System.DateTimeOffset CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public string Name { get; set; }
        public string Filters { get; set; }
        public long SampleResultId { get; set; }
        public short Count { get; set; }
        public bool WorkflowComplete { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual SampleResult SampleResult { get; set; }
        public virtual ICollection<SampleResultReportItem> SampleResultReportItems { get; set; }
        public virtual ICollection<Signature> Signatures { get; set; }
    }
}
