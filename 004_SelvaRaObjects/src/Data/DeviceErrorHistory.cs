/*
 * Represents one analyzer error event, linked to its Analyzer, with error code, severity, source
 * location fields and acknowledgement details. Two computed properties serve callers: TimeStamp
 * for import time handling and IsAcknowledged.
 */
using System;
using SelvaRa.Objects.Data.Interfaces;

namespace SelvaRa.Objects.Data
{
    public class DeviceErrorHistory : ObjectBase, ICrcRecord, ITimeImportRecord, IErrorImportRecord
    {
        public override object[] GetKeyValues()
        {
            return new object[] { this.DeviceErrorHistoryId };
        }

        public override bool IsNew => this.DeviceErrorHistoryId == 0;

        public int DeviceErrorHistoryId { get; set; }
        public int AnalyzerId { get; set; }
        public DateTimeOffset? EventDate { get; set; }
        public int? ErrorCode { get; set; }
        public int? Severity { get; set; }
        public DateTimeOffset? AcknowledgedDate { get; set; }
        public string AcknowledgedBy { get; set; }
        public string TaskName { get; set; }
        public string FileName { get; set; }
        public int? LineNumber { get; set; }
        public string Module { get; set; }
        public short? InstanceId { get; set; }
        public short? ProtocolMode { get; set; }
        public int? Crc { get; set; }

        public virtual Analyzer Analyzer { get; set; }

        /// <summary>
        /// Maps EventDate to the TimeStamp that ITimeImportRecord needs; a row with no EventDate
        /// yields null.
        /// </summary>
        public DateTimeOffset? TimeStamp => EventDate;

        /// <summary>
        /// Only AcknowledgedDate decides this; a name in AcknowledgedBy with no date still counts
        /// as unacknowledged.
        /// </summary>
        public bool IsAcknowledged => AcknowledgedDate != null;
    }
}
