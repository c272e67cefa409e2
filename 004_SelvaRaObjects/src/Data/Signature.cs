/*
 * Records one signature event: time, signer name, action, reason, comment and optional image.
 * Nullable keys let it attach to a protocol result, a sample result report or an audit trail
 * report, each with its own navigation property.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class Signature : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.SignatureId };
        }

        public override bool IsNew => this.SignatureId == 0;

        public int SignatureId { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public string FullName { get; set; }
        public int? Action { get; set; }
        public string Reason { get; set; }
        public string Comment { get; set; }
        public int? ImageId { get; set; }
        public int? SourceType { get; set; }
        public int? ProtocolResultId { get; set; }
        public int? SampleResultReportId { get; set; }
        public int? AuditTrailReportId { get; set; }
        /// <summary>
        /// Unlike ProtocolResult's long ImportKey, this key is a nullable Guid.
        /// </summary>
        public Guid? ImportKey { get; set; }
        public int? Crc { get; set; }

        public virtual ProtocolResult ProtocolResult { get; set; }
        public virtual SampleResultReport SampleResultReport { get; set; }
        public virtual AuditTrailReport AuditTrailReport { get; set; }
        public virtual Image Image { get; set; }
    }
}
