/*
 * Records one run of a protocol on an analyzer: start and end times, users, versions, applied and
 * passed state, stack position, and links to its vials, signatures and system results. It also
 * serves as a protocol import record. The stored DateTime values and TimeZone are rebuilt into
 * offset timestamps, and an import key is derived from the start time.
 */
using SelvaRa.Library.Data.Format;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Extensions;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class RunProtocol : IProtocolImportRecord
    {
        public RunProtocol()
        {
            this.RunVials = new HashSet<RunVial>();
            this.Signatures = new HashSet<Signature>();
            this.SystemResults = new HashSet<SystemResult>();
        }

        public int RunProtocol_ID { get; set; }

        public string AnalyzerSerialNumber { get; set; }

        public string ProtocolName { get; set; }

        public Nullable<int> ProtocolType_ID { get; set; }

        public Nullable<short> VialSize { get; set; }

        public Nullable<short> MeasurementMode { get; set; }

        public System.DateTime StartedDate { get; set; }

        public Nullable<System.DateTime> CompletedDate { get; set; }

        public Nullable<int> StartedBy { get; set; }

        public Nullable<int> StoppedBy { get; set; }

        public string FirmwareVersion { get; set; }

        public string SoftwareVersion { get; set; }

        public Nullable<int> Protocol_ID { get; set; }

        public string Comments { get; set; }

        public Nullable<bool> Applied { get; set; }

        public Nullable<bool> Passed { get; set; }

        public Nullable<int> SystemResultType_ID { get; set; }

        public Nullable<bool> Synchronized { get; set; }

        public string FSERegistration { get; set; }

        public string AnalyzerModel { get; set; }

        public string AnalyzerType { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        /// <summary>
        /// RunStack_ID is optional, but StackIndex is not nullable and holds 0 unless it is set.
        /// </summary>
        public Nullable<int> RunStack_ID { get; set; }

        public Int32 StackIndex { get; set; }

        /// <summary>
        /// Takes .Value of the rebuilt start time, so a null result from the parser throws
        /// InvalidOperationException on read; CompletedDateOffset below stays nullable instead.
        /// </summary>
        public DateTimeOffset StartedDateOffset => UtcParser.RebuildTimestampWithOffset(StartedDate, TimeZone).Value;

        public DateTimeOffset? CompletedDateOffset => UtcParser.RebuildTimestampWithOffset(CompletedDate, TimeZone);

        public Decimal CondCorrectionTemp { get; set; }

        /// <summary>
        /// Casting to DateTimeOffset and reading .DateTime gives back the same clock time as
        /// StartedDate, so the key depends only on that value and ignores TimeZone. A StartedDate
        /// left at DateTime.MinValue can make the cast throw when the machine's UTC offset is
        /// positive.
        /// </summary>
        public long ImportKey => ((DateTimeOffset)StartedDate).DateTime.ToUnixTimeSeconds();

        public string SystemName { get; set; }
        /// <summary>
        /// The constructor does not set this, so it is null until a caller assigns a list.
        /// </summary>
        public List<int> ExistingDbProtocolResultIds { get; set; }

        public virtual Protocol Protocol { get; set; }

        public virtual ProtocolType ProtocolType { get; set; }

        public virtual RunStackProtocol RunStackProtocol { get; set; }

        public virtual User StartedByUser { get; set; }

        public virtual User StoppedByUser { get; set; }

        public virtual ICollection<RunVial> RunVials { get; set; }

        public virtual ICollection<Signature> Signatures { get; set; }

        public virtual ICollection<SystemResult> SystemResults { get; set; }

    }

}
