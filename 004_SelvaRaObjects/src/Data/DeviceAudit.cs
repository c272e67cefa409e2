/*
 * Represents one analyzer audit entry: who changed a value, the old and new values as strings,
 * when it happened, and whether it was reviewed. It links to its Analyzer and to the audit trail
 * report items that cite it, and it exposes its time to import code through ITimeImportRecord.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Data
{
    public class DeviceAudit : ObjectBase, ICrcRecord, ITimeImportRecord, IAuditImportRecord
    {
        public DeviceAudit()
        {
            // The report item set starts empty, so callers can add items without a null check.
            this.AuditTrailReportItems = new HashSet<AuditTrailReportItem>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.DeviceAuditId };
        }

        public override bool IsNew => this.DeviceAuditId == 0;

        public int DeviceAuditId { get; set; }
        public int AnalyzerId { get; set; }
        public int ActionId { get; set; }
        public string FullName { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        public bool Reviewed { get; set; }
        public int? Crc { get; set; }

        public virtual Analyzer Analyzer { get; set; }
        public virtual ICollection<AuditTrailReportItem> AuditTrailReportItems { get; set; }
        /// <summary>
        /// The explicit interface member widens the non-nullable TimeStamp to a nullable one, so
        /// through ITimeImportRecord it is never null.
        /// </summary>
        DateTimeOffset? ITimeImportRecord.TimeStamp => this.TimeStamp;
    }
}
