/*
 * Holds one application audit entry: which action happened, who did it, when, the old and new
 * values, and whether it has been reviewed. Each entry belongs to one AppType and can be listed in
 * any number of audit trail report items. It carries a nullable Crc as an ICrcRecord.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class AppAudit : ObjectBase, ICrcRecord
    {
        public AppAudit()
        {
            // The report-item set starts empty, so an audit entry that is in no report still has a
            // usable collection.
            AuditTrailReportItems = new HashSet<AuditTrailReportItem>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { AppAuditId };
        }

        public override bool IsNew => AppAuditId == 0;

        public int AppAuditId { get; set; }
        public int AppTypeId { get; set; }
        public int ActionId { get; set; }
        public string FullName { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public string Details { get; set; }
        public string AnalyzerSN { get; set; }
        public int OrigKeyId { get; set; }
        public string Comments { get; set; }
        public bool Reviewed { get; set; }
        public int? Crc { get; set; }

        public virtual AppType AppType { get; set; }
        public virtual ICollection<AuditTrailReportItem> AuditTrailReportItems { get; set; }
    }
}
