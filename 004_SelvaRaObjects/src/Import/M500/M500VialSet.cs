/*
 * Maps one CSV row, by column position, to the settings of a vial set. Columns 0 to 9 describe the
 * set itself, and columns 10 to 29 hold four vials of five columns each. Date columns go through
 * M500DateOffsetConverter, so unreadable dates become null.
 */
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Import.M500.Converters;
using System;

namespace SelvaRa.Objects.Import.M500
{
    /// <summary>
    /// Reference type for results found inside ".msar" compression container
    /// </summary>
    public class M500VialSet
    {
        /// <summary>
        /// Index maps a property to a column by position, so reordering columns in the source needs
        /// matching index changes here.
        /// </summary>
        [Index(0)]
        public string VialSetKey { get; set; }
        [Index(1)]
        public string ProtocolResultKey { get; set; }
        [Index(2), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? Timestamp { get; set; }
        [Index(3)]
        public string IBMajorVersion { get; set; }
        [Index(4)]
        public string IBMinorVersion { get; set; }
        [Index(5)]
        public string IBEngVersion { get; set; }
        /// <summary>
        /// Int and decimal columns use CsvHelper's default conversion, so unlike the date columns a
        /// malformed value is not turned into null.
        /// </summary>
        [Index(6)]
        public int VialSetType { get; set; }
        [Index(7)]
        public string VialSetPartNumber { get; set; }
        [Index(8), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? VialSetExpirationDate { get; set; }
        [Index(9)]
        public string VialSetLotNumber { get; set; }
        /// <summary>
        /// Vial n starts at column 10 + 5n, in the order part number, lot, type ID, expiration,
        /// concentration; vial 2 starts at column 20.
        /// </summary>
        [Index(10)]
        public string VialPartNumber0 { get; set; }
        [Index(11)]
        public string VialLotNumber0 { get; set; }
        [Index(12)]
        public int VialTypeId0 { get; set; }
        [Index(13), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? VialExpiration0 { get; set; }
        [Index(14)]
        public decimal VialConcentration0 { get; set; }
        [Index(15)]
        public string VialPartNumber1 { get; set; }
        [Index(16)]
        public string VialLotNumber1 { get; set; }
        [Index(17)]
        public int VialTypeId1 { get; set; }
        [Index(18), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? VialExpiration1 { get; set; }
        [Index(19)]
        public decimal VialConcentration1 { get; set; }
        [Index(20)]
        public string VialPartNumber2 { get; set; }
        [Index(21)]
        public string VialLotNumber2 { get; set; }
        [Index(22)]
        public int VialTypeId2 { get; set; }
        [Index(23), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? VialExpiration2 { get; set; }
        [Index(24)]
        public decimal VialConcentration2 { get; set; }
        [Index(25)]
        public string VialPartNumber3 { get; set; }
        [Index(26)]
        public string VialLotNumber3 { get; set; }
        [Index(27)]
        public int VialTypeId3 { get; set; }
        [Index(28), TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? VialExpiration3 { get; set; }
        [Index(29)]
        public decimal VialConcentration3 { get; set; }
    }
}
