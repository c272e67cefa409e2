/*
 * Records one signature, keyed by SignatureId, with its timestamp, signer name, reason and
 * comment. Its links to a protocol result, a sample result report, an audit trail report and an
 * image are each held as a nullable id beside a navigation property, so any of them may be absent.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class Signature : ObjectBase, ICrcRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { SignatureId };
        }

        public override bool IsNew
        {
            get { return SignatureId == 0; }
        }
        public int SignatureId { get; set; }
        public System.DateTimeOffset Timestamp { get; set; }
        public string FullName { get; set; }
        public Nullable<int> Action { get; set; }
        public string Reason { get; set; }
        public string Comment { get; set; }
        public Nullable<int> ImageId { get; set; }
        public Nullable<int> SourceType { get; set; }
        public Nullable<int> ProtocolResultId { get; set; }
        /// <summary>
        /// Nullable, and typed int to match SampleResultReport.SampleResultReportId, so a signature
        /// need not belong to a report.
        /// </summary>
        public Nullable<int> SampleResultReportId { get; set; }
        public Nullable<int> AuditTrailReportId { get; set; }
        public Nullable<System.Guid> ImportKey { get; set; }
        public Nullable<int> Crc { get; set; }
    
        public virtual ProtocolResult ProtocolResult { get; set; }
        public virtual SampleResultReport SampleResultReport { get; set; }
        public virtual AuditTrailReport AuditTrailReport { get; set; }
        public virtual Image Image { get; set; }
    }
}
