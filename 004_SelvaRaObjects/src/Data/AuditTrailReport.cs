/*
 * Header row for an audit trail report. It holds who created it and when, its filter text, an item
 * count, a workflow flag, the items it lists, and the signatures applied to it.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class AuditTrailReport : ObjectBase, ICrcRecord
    {
        public AuditTrailReport()
        {
            // Both sets start empty, so a report can be built up item by item before any signature
            // exists.
            AuditTrailReportItems = new HashSet<AuditTrailReportItem>();
            Signatures = new HashSet<Signature>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { AuditTrailReportId };
        }

        public override bool IsNew => AuditTrailReportId == 0;


        public int AuditTrailReportId { get; set; }
        public int ReportTypeId { get; set; }
        public DateTimeOffset CreatedOn { get; set; }
        public string CreatedBy { get; set; }
        public string Name { get; set; }
        public string Filters { get; set; }
        /// <summary>
        /// Count is a short, so it cannot exceed 32767.
        /// </summary>
        public short Count { get; set; }
        public bool WorkflowComplete { get; set; }
        public int? Crc { get; set; }

        public virtual ICollection<AuditTrailReportItem> AuditTrailReportItems { get; set; }
        public virtual ICollection<Signature> Signatures { get; set; }
    }
}
