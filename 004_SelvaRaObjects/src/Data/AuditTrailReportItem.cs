/*
 * Links one audit trail report to a single audit entry. That entry is either an application audit
 * or a device audit, held through two nullable foreign keys.
 */
namespace SelvaRa.Objects.Data
{
    public class AuditTrailReportItem : ObjectBase, ICrcRecord
    {
        public AuditTrailReportItem()
        {
        }

        public override object[] GetKeyValues()
        {
            return new object[] { AuditTrailReportItemId };
        }

        /// <summary>
        /// The key is a long, so it is compared with the long literal 0L.
        /// </summary>
        public override bool IsNew => AuditTrailReportItemId == 0L;

        public long AuditTrailReportItemId { get; set; }
        public int AuditTrailReportId { get; set; }
        /// <summary>
        /// Both ids are nullable, and nothing in this class forces exactly one of them to be set.
        /// </summary>
        public int? AppAuditId { get; set; }
        public int? DeviceAuditId { get; set; }
        public int? Crc { get; set; }

        public virtual AppAudit AppAudit { get; set; }
        public virtual AuditTrailReport AuditTrailReport { get; set; }
        public virtual DeviceAudit DeviceAudit { get; set; }
    }
}
