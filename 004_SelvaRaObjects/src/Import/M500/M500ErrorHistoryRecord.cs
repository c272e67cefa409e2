/*
 * Maps error-history CSV rows to records by column index, with both timestamps parsed through
 * M500DateOffsetConverter. The current layout adds a trailing ProtocolMode column at index 9.
 * M500ErrorHistoryRecordv101 reads the older nine-column layout, and the converting constructor
 * copies it field by field into the current type.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.M500.Converters;

namespace SelvaRa.Objects.Import.M500
{
    public class M500ErrorHistoryRecord : ITimeImportRecord, IErrorImportRecord
    {
        public const int InvalidProtocolMode = 28;

        [Index(0)] public string ErrorKey { get; set; }

        [Index(1)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? TimeStamp { get; set; }

        [Index(2)] public int ErrorCode { get; set; }

        [Index(3)] public ushort Instance { get; set; }

        [Index(4)] public int IcErrorCode { get; set; }

        [Index(5)] public int Mid { get; set; }

        [Index(6)] public short ErrorStatus { get; set; }

        /// <summary>
        /// Marked Ignore; an entry counts as acknowledged exactly when the acknowledgement column
        /// parsed to a timestamp.
        /// </summary>
        [Ignore]
        public bool IsAcknowledged => AckTimestamp.HasValue;

        [Index(7)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? AckTimestamp { get; set; }

        [Index(8)] public string AckUserId { get; set; }

        [Index(9)] public int? ProtocolMode { get; set; }

        /// <summary>
        /// Explicit interface member, so only callers holding the record as IErrorImportRecord see
        /// this value: IcErrorCode when it is non-zero, otherwise ErrorCode. For example, ErrorCode
        /// 12 with IcErrorCode 0 yields 12, while IcErrorCode 7 yields 7 whatever ErrorCode holds.
        /// </summary>
        [Ignore]
        int? IErrorImportRecord.ErrorCode => IcErrorCode == 0 ? ErrorCode : IcErrorCode;

        // Empty constructor needed by CSV Helper
        public M500ErrorHistoryRecord()
        {
        }

        public M500ErrorHistoryRecord(M500ErrorHistoryRecordv101 old)
        {
            ErrorKey = old.ErrorKey;
            TimeStamp = old.TimeStamp;
            ErrorCode = old.ErrorCode;
            Instance = old.Instance;
            IcErrorCode = old.IcErrorCode;
            Mid = old.Mid;
            ErrorStatus = old.ErrorStatus;
            AckTimestamp = old.AckTimestamp;
            AckUserId = old.AckUserId;
            // The older layout has no protocol-mode column, so null marks the mode as unknown
            // instead of reading as a concrete mode 0.
            ProtocolMode = null;
        }
    }

    /// <summary>
    /// Implements only ITimeImportRecord, so only the converted form can be handled as an
    /// IErrorImportRecord.
    /// </summary>
    public class M500ErrorHistoryRecordv101 : ITimeImportRecord
    {
        [Index(0)] public string ErrorKey { get; set; }

        [Index(1)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? TimeStamp { get; set; }

        [Index(2)] public int ErrorCode { get; set; }

        [Index(3)] public ushort Instance { get; set; }

        [Index(4)] public int IcErrorCode { get; set; }

        [Index(5)] public int Mid { get; set; }

        [Index(6)] public short ErrorStatus { get; set; }

        [Index(7)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? AckTimestamp { get; set; }

        [Index(8)] public string AckUserId { get; set; }
    }
}
