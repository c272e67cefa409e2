/*
 * Holds one sample row of an M9 archive CSV, bound by column positions 0–13 and exposed as
 * ISampleM9ImportRecord.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Import.Converters;

namespace SelvaRa.Objects.Import.M9.Archive
{
    public class M9ArchiveSampleRecord : ISampleM9ImportRecord
    {
        [Index(0)]
        public int SampleId { get; set; }

        [Index(1)]
        public int VialId { get; set; }

        [Index(2)]
        public int RepeatNum { get; set; }

        /// <summary>
        /// Both dates pass through DateOffsetTypeConverter instead of the default DateTimeOffset
        /// parsing.
        /// </summary>
        [Index(3), TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? DateStarted { get; set; }

        [Index(4), TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? DateCompleted { get; set; }

        /// <summary>
        /// TOC, RCond and TCond are kept as raw text, while TC, IC and Temp are parsed to decimal,
        /// so consumers must parse those three themselves.
        /// </summary>
        [Index(5)]
        public string TOC { get; set; }

        [Index(6)]
        public decimal? TC { get; set; }

        [Index(7)]
        public decimal? IC { get; set; }

        [Index(8)]
        public string RCond { get; set; }

        [Index(9)]
        public decimal? Temp { get; set; }

        [Index(10)]
        public string TCond { get; set; }

        [Index(11)]
        public decimal? AcidFlowRate { get; set; }

        [Index(12)]
        public decimal? OxidFlowRate { get; set; }

        [Index(13)]
        public int Crc16 { get; set; }
    }
}
