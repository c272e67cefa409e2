/*
 * CsvHelper row for NH data history, bound by column position 0 to 11. TimeStamp parses through
 * DateOffsetTypeConverter, the numeric readings and cell temperatures through DecimalTypeConverter
 * into nullable decimals, and AutoReagent and ICR through NHBooleanTypeConverter. ImportKey is
 * computed and excluded from the mapping.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.NH.Converters;

namespace SelvaRa.Objects.Import.NH
{
    public class NHDataHistoryRecord : IImportRecord
    {
        #region Properties

        [Index(0)]
        public string Mode { get; set; }
        [Index(1)]
        [TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? TimeStamp { get; set; }
        /// <summary>
        /// TOC stays raw text, unlike IC and TC, so no numeric conversion is applied to it.
        /// </summary>
        [Index(2)]
        public string TOC { get; set; }
        [Index(3)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? IC { get; set; }
        [Index(4)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? TC { get; set; }
        [Index(5)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? AcidFlowRate { get; set; }
        [Index(6)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? OxidizerFlowRate { get; set; }
        [Index(7)]
        [TypeConverter(typeof(NHBooleanTypeConverter))]
        public bool AutoReagent { get; set; }
        [Index(8)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? IC_Cell_Temp { get; set; }
        [Index(9)]
        [TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? TC_Cell_Temp { get; set; }
        [Index(10)]
        [TypeConverter(typeof(NHBooleanTypeConverter))]
        public bool ICR { get; set; }
        [Index(11)]
        public string SampleName { get; set; }
        /// <summary>
        /// Requires TimeStamp; a null value throws InvalidOperationException.
        /// </summary>
        [Ignore]
        public long ImportKey => TimeStamp.Value.DateTime.ToUnixTimeSeconds();

        #endregion
    }
}
