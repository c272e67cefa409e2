/*
 * Maps one row of a headerless CSV error-history file by column position. It exposes the fields
 * that the error and time import interfaces require, deriving two of them instead of reading them
 * from the file.
 */
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using CsvHelper.TypeConversion;
using SelvaRa.Objects.Import.Converters;
using System;

namespace SelvaRa.Objects.Import.CP
{
    using Data.Interfaces;

    public class CPErrorHistoryRecord : ITimeImportRecord, IErrorImportRecord
    {
        [Index(0)]
        [TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? TimeStamp { get; set; }

        [Index(1)]
        public int ErrorTypeId { get; set; }

        [Index(2)]
        public int ErrorCount { get; set; }

        [Index(3)]
        public string Description { get; set; }

        /// <summary>
        /// The numeric error type column doubles as the error code, so this is never null.
        /// </summary>
        [Ignore]
        public int? ErrorCode => ErrorTypeId;

        /// <summary>
        /// The file has no acknowledgement column, so every imported error is reported as
        /// unacknowledged.
        /// </summary>
        [Ignore]
        public bool IsAcknowledged => false;
    }
}
