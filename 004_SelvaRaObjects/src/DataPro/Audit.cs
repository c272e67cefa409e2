/*
 * Records one audit entry with old and new values, an optional signature link and a time zone used
 * to turn the stored EntryDate into an offset timestamp.
 */
using SelvaRa.Library.Data.Format;
using System;

namespace SelvaRa.Objects.DataPro
{
    public class Audit
    {
        public int Audit_ID { get; set; }

        public Nullable<int> Signature_ID { get; set; }

        public int Action { get; set; }

        public System.DateTime EntryDate { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public string AnalyzerSerialNumber { get; set; }

        public string Details { get; set; }

        public virtual Signature Signature { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        /// <summary>
        /// The offset is rebuilt from EntryDate and TimeZone on every read and .Value is taken, so
        /// a null result from the parser makes this getter throw InvalidOperationException.
        /// </summary>
        public DateTimeOffset EntryDateOffset => UtcParser.RebuildTimestampWithOffset(EntryDate, TimeZone).Value;
    }
}
