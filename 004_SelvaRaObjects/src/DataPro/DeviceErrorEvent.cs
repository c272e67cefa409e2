/*
 * Describes an error reported by an analyzer, with its severity, acknowledgement and code
 * location, and exposes it to the import interfaces through offset timestamps. The stored dates
 * are plain DateTime values. Each offset property rebuilds its value with TimeZone on every read,
 * so changing TimeZone changes every derived value.
 */
using SelvaRa.Library.Data.Format;
using SelvaRa.Objects.Data.Interfaces;
using System;

namespace SelvaRa.Objects.DataPro
{
    public class DeviceErrorEvent : ITimeImportRecord, IErrorImportRecord
    {
        public long DeviceErrorEvent_ID { get; set; }

        public long AnalyzerEvent_ID { get; set; }

        public Nullable<System.DateTime> EventDate { get; set; }

        public string AnalyzerSerialNumber { get; set; }

        public Nullable<int> ErrorCode { get; set; }

        public Nullable<int> Severity { get; set; }

        public Nullable<System.DateTime> AcknowledgedDate { get; set; }

        public Nullable<int> AcknowledgedBy { get; set; }

        public string AnalyzerAckBy { get; set; }

        public string TaskName { get; set; }

        public string FileName { get; set; }

        public Nullable<int> LineNumber { get; set; }

        public string Module { get; set; }

        public virtual User User { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        public DateTimeOffset? EventDateOffset => UtcParser.RebuildTimestampWithOffset(EventDate, TimeZone);

        public DateTimeOffset? AcknowledgedDateOffset => UtcParser.RebuildTimestampWithOffset(AcknowledgedDate, TimeZone);

        /// <summary>
        /// True only when the rebuilt acknowledgement time has a value, so a set AcknowledgedBy
        /// with no date that rebuilds to a value still reads as not acknowledged.
        /// </summary>
        public bool IsAcknowledged => AcknowledgedDateOffset.HasValue;

        /// <summary>
        /// The time-import timestamp is the event time, not the acknowledgement time.
        /// </summary>
        public DateTimeOffset? TimeStamp => EventDateOffset;
    }
}
