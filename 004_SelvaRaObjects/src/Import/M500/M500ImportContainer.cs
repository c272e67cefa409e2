/*
 * Collects each kind of record parsed from an M500 import into its own typed list, each
 * initialised empty so callers can add without null checks. The Has properties and IsEmpty report
 * which kinds arrived.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M500
{
    public class M500ImportContainer
    {
        public List<M500SystemConstants> SystemConstants { get; set; } = new List<M500SystemConstants>();

        public List<M500SystemSettings> SystemSettings { get; set; } = new List<M500SystemSettings>();

        public List<M500DataHistoryRecord> SampleDataHistory { get; set; } = new List<M500DataHistoryRecord>();

        public List<M500ProtocolRecord> ProtocolRecords { get; set; } = new List<M500ProtocolRecord>();

        public List<M500ErrorHistoryRecord> ErrorHistories { get; set; } = new List<M500ErrorHistoryRecord>();

        public List<M500DeviceAuditRecord> AuditTrails { get; set; } = new List<M500DeviceAuditRecord>();

        public List<M500SignatureRecord> Signatures { get; set; } = new List<M500SignatureRecord>();

        public List<M500MethodRecord> MethodRecords { get; set; } = new List<M500MethodRecord>();

        public List<M500ButtonRecord> ButtonRecords { get; set; } = new List<M500ButtonRecord>();

        /// <summary>
        /// SystemConstants and SystemSettings are not cleared, so they survive a Clear while every
        /// other list is emptied.
        /// </summary>
        public void Clear()
        {
            SampleDataHistory.Clear();
            ProtocolRecords.Clear();
            ErrorHistories.Clear();
            AuditTrails.Clear();
            Signatures.Clear();
            MethodRecords.Clear();
            ButtonRecords.Clear();
        }

        /// <summary>
        /// Protocol records are what count as analyzer records.
        /// </summary>
        public bool HasAnalyzerRecords => ProtocolRecords.Count > 0;
        public bool HasDataHistory => SampleDataHistory.Count > 0;
        public bool HasAuditTrails => AuditTrails.Count > 0;
        public bool HasErrorHistory => ErrorHistories.Count > 0;
        public bool HasSignatures => Signatures.Count > 0;
        public bool HasButtonRecords => ButtonRecords.Count > 0;

        /// <summary>
        /// Ignores SystemConstants, SystemSettings and MethodRecords, so a container holding only
        /// those still reports empty.
        /// </summary>
        public bool IsEmpty =>
            !HasAnalyzerRecords &&
            !HasDataHistory &&
            !HasAuditTrails &&
            !HasErrorHistory &&
            !HasSignatures &&
            !HasButtonRecords;

    }
}
