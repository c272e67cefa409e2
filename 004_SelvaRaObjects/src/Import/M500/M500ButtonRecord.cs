/*
 * Describes one row of the CSV that the M500 writes on a button press; CsvHelper fills the
 * properties by column position. Columns 0–2 hold the record key, protocol key and time stamp, and
 * 3–5 a three-part version. Columns 6–9 describe the set, and 10–29 hold four vial groups of five
 * columns each. Every date column is nullable and parsed by M500DateOffsetConverter instead of the
 * default DateTimeOffset conversion.
 */
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.M500.Converters;
using System;

namespace SelvaRa.Objects.Import.M500
{
    //This class is used to represent the record written to the CSV file on the M500 when a button is pressed.
    //It has no direct relation to the actual M500 database or sample result.
    public class M500ButtonRecord : ITimeImportRecord
    {
        /// <summary>
        /// Index binds by position, not by header text, so inserting or reordering a column in the
        /// file shifts every later property.
        /// </summary>
        [Index(0)]
        public string RecordKey { get; set; }

        [Index(1)]
        public string ProtocolKey { get; set; }

        /// <summary>
        /// Ignore keeps this out of CSV mapping. It parses ProtocolKey again on every read, so null
        /// or non-GUID text throws here and not during CSV parsing.
        /// </summary>
        [Ignore]
        public Guid ProtocolKeyGuid => new Guid(ProtocolKey);

        /// <summary>
        /// Nullable, so a row whose time stamp the converter cannot give a value for is still
        /// represented; this is the value ITimeImportRecord reads.
        /// </summary>
        [Index(2), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? TimeStamp { get; set; }

        [Index(3)]
        public int VersionMajor { get; set; }

        [Index(4)]
        public int VersionMinor { get; set; }

        [Index(5)]
        public int VersionEng { get; set; }

        [Index(6)]
        public int SetTypeId { get; set; }

        [Index(7)]
        public string SetPartNumber { get; set; }

        [Index(8), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? SetExpiration { get; set; }

        [Index(9)]
        public string SetLotNumber { get; set; }

        /// <summary>
        /// Each vial group has the same order: part number, lot number, type id, expiration,
        /// concentration. Vial N starts at column 10 + 5N, so vial 3 starts at 25.
        /// </summary>
        [Index(10)]
        public string Vial0PartNumber { get; set; }

        [Index(11)]
        public string Vial0LotNumber { get; set; }

        [Index(12)]
        public int Vial0TypeId { get; set; }

        [Index(13), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? Vial0Expiration { get; set; }

        [Index(14)]
        public decimal? Vial0Concentration { get; set; }

        [Index(15)]
        public string Vial1PartNumber { get; set; }

        [Index(16)]
        public string Vial1LotNumber { get; set; }

        [Index(17)]
        public int Vial1TypeId { get; set; }

        [Index(18), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? Vial1Expiration { get; set; }

        [Index(19)]
        public decimal? Vial1Concentration { get; set; }

        [Index(20)]
        public string Vial2PartNumber { get; set; }

        [Index(21)]
        public string Vial2LotNumber { get; set; }

        [Index(22)]
        public int Vial2TypeId { get; set; }

        [Index(23), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? Vial2Expiration { get; set; }

        [Index(24)]
        public decimal? Vial2Concentration { get; set; }

        [Index(25)]
        public string Vial3PartNumber { get; set; }

        [Index(26)]
        public string Vial3LotNumber { get; set; }

        [Index(27)]
        public int Vial3TypeId { get; set; }

        [Index(28), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? Vial3Expiration { get; set; }

        [Index(29)]
        public decimal? Vial3Concentration { get; set; }
    }
}
