/*
 * Maps one row of a headerless CSV data-history file to properties by column position, with
 * CsvHelper turning the date and temperature columns into typed values and leaving the rest as
 * text. SampleName is not read from the file.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;
using System;
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using CsvHelper.TypeConversion;

namespace SelvaRa.Objects.Import.CP
{
    using Data.Interfaces;

    public class CPDataHistoryRecord: IImportRecord
    {
        [Index(0)]
        public string Mode { get; set; }

        [Index(1)]
        [TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? TimeStamp { get; set; }

        [Index(2)]
        public string TOC { get; set; }

        [Index(3)]
        public string RCond { get; set; }

        [Index(4)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? Temp { get; set; }

        [Ignore]
        public string SampleName { get; set; }

        /// <summary>
        /// The key is TimeStamp's wall-clock part in whole Unix seconds. Because `.DateTime` drops
        /// the offset and is then read as local time, the original offset does not affect the key.
        /// A null TimeStamp throws here.
        /// </summary>
        [Ignore]
        public long ImportKey => TimeStamp.Value.DateTime.ToUnixTimeSeconds();
    }
}
