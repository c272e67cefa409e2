/*
 * Defines CsvHelper row shapes for DP900 data. DP900VialRecord binds columns 0 to 17 by position
 * through Index attributes, using custom converters to read booleans, timestamps and decimals into
 * mostly nullable types. DP900SignatureRecord is a plain holder checked by IsValid. Members marked
 * Ignore are skipped by CsvHelper and are either set afterwards or computed.
 */
using System;
using System.Timers;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.DP900
{
    public class DP900VialRecord
    {
        #region Properties

        [Index(0)]
        public string GroupName { get; set; }
        [Index(1)]
        public string GroupType { get; set; }
        [Index(2)]
        public string LotNumber { get; set; }
        [Index(3)]
        public int VialNum { get; set; }
        [Index(4)]
        public int RepNum { get; set; }
        [Index(5)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool IsReject { get; set; }
        [Index(6)]
        [TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? TimeStamp { get; set; }
        [Index(7)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? TOC { get; set; }
        [Index(8)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? IC { get; set; }
        [Index(9)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? TC { get; set; }
        [Index(10)]
        public string AcidMode { get; set; }
        [Index(11)]
        public string OxidizerMode { get; set; }
        [Index(12)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? AcidRate { get; set; }
        [Index(13)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? OxidizerRate { get; set; }
        [Index(14)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool? ICR { get; set; }
        [Index(15)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? BlankTOC { get; set; }
        [Index(16)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? ExpectedTOCConc { get; set; }
        [Index(17)]
        [TypeConverter(typeof(BooleanTypeConverter))]
        public bool? Skip { get; set; }
        /// <summary>
        /// Not read from the file, so it stays null after CsvHelper fills the row until something
        /// sets it.
        /// </summary>
        [Ignore]
        public SampleType? SampleTypeId { get; set; }
        [Ignore]
        public long ImportKey => TimeStamp.Value.DateTime.ToUnixTimeSeconds();

        #endregion
    }

    public class DP900SignatureRecord
    {
        #region Properties

        public string Signature { get; set; }
        public string Id { get; set; }
        public string Reason { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// A signature is valid only with a non-blank Signature and Id and a TimeStamp; Reason and
        /// Comment may be empty.
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(Signature) && !string.IsNullOrWhiteSpace(Id) && TimeStamp != null;

        #endregion
    }
}
