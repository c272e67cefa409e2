/*
 * Models an FHRL data-history export: header metadata (analyzer, version, serial number, location,
 * user, creation date) plus one record per CSV row. CsvHelper maps each row's columns by header
 * name. The container is meant to be reused across files through Clear.
 */
namespace SelvaRa.Objects.Import.FHRL
{
    using System;
    using System.Collections.Generic;
    using Data.Interfaces;
    using Converters;
    using Extensions;

    /// <summary>
    /// The header fields are plain properties filled by the importer, and only the two lists are
    /// created in the constructor.
    /// </summary>
    public class FHRLDataHistory
    {
        public List<string> HeaderIds { get; set; }
        public string AnalyzerDescription { get; set; }
        public string Version { get; set; }
        public string SerialNumber { get; set; }
        public string Location { get; set; }
        public string UserId { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }

        public List<FHRLDataHistoryRecord> Records { get; set; }

        public FHRLDataHistory()
        {
            HeaderIds = new List<string>();
            Records = new List<FHRLDataHistoryRecord>();
        }

        /// <summary>
        /// Only the two lists are emptied. The scalar header fields keep their previous values
        /// until they are overwritten.
        /// </summary>
        public void Clear()
        {
            HeaderIds.Clear();
            Records.Clear();
        }
    }

    /// <summary>
    /// Columns are matched by their exact header text, including the unit in brackets. Columns
    /// marked Optional may be missing from a file without failing the read.
    /// </summary>
    public class FHRLDataHistoryRecord : IImportRecord
    {
        [CsvHelper.Configuration.Attributes.Name("Analysis Mode")]
        public string Mode { get; set; }
        [CsvHelper.Configuration.Attributes.Name("Date")]
        [CsvHelper.Configuration.Attributes.TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? TimeStamp { get; set; }
        /// <summary>
        /// TOC, rCond and tCond stay as raw text so that marker characters such as '&lt;' or '&gt;'
        /// remain available. IC, TC and temperature are converted to decimals.
        /// </summary>
        [CsvHelper.Configuration.Attributes.Name("TOC (ppb)")]
        public string TOC { get; set; }
        [CsvHelper.Configuration.Attributes.Name("IC (ppb)")]
        [CsvHelper.Configuration.Attributes.TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? IC { get; set; }
        [CsvHelper.Configuration.Attributes.Name("TC (ppb)")]
        [CsvHelper.Configuration.Attributes.TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? TC { get; set; }
        [CsvHelper.Configuration.Attributes.Name("rCond (uS)")]
        [CsvHelper.Configuration.Attributes.Optional]
        public string RCond { get; set; }
        [CsvHelper.Configuration.Attributes.Name("Sample Temp (C)")]
        [CsvHelper.Configuration.Attributes.Optional]
        [CsvHelper.Configuration.Attributes.TypeConverter(typeof(DecimalTypeConverter))]
        public decimal? Temp { get; set; }
        [CsvHelper.Configuration.Attributes.Name("tCond (uS)")]
        [CsvHelper.Configuration.Attributes.Optional]
        public string TCond { get; set; }

        [CsvHelper.Configuration.Attributes.Ignore]
        public string SampleName { get; set; }
        /// <summary>
        /// Whole Unix seconds of the row's wall-clock time, read as local time. A row whose Date
        /// did not convert to a value throws here.
        /// </summary>
        public long ImportKey => TimeStamp.Value.DateTime.ToUnixTimeSeconds();
    }
}
