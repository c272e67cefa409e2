/*
 * Maps one method-definition CSV row to properties by column index through CsvHelper. The row
 * carries a fixed block of four vial slots, each five columns wide in the order type, sample name,
 * reps, rejects and position, so slot n starts at index 4 + 5n; slot 2's type sits at 14. Flush
 * times, schedule, threshold and flags follow from index 24, and only LastUsedTime goes through
 * M500DateOffsetConverter.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Import.M500.Converters;

namespace SelvaRa.Objects.Import.M500
{
    public class M500MethodRecord
    {
        [Index(0)] public string MethodKey { get; set; }

        [Index(1)] public string MethodName { get; set; }

        [Index(2)]
        public int ModeTypeId { get; set; }

        /// <summary>
        /// Read as a plain integer; the columns of all four slots are read whatever its value.
        /// </summary>
        [Index(3)] public int VialCount { get; set; }

        [Index(4)] public int VialTypeId0 { get; set; }

        [Index(5)] public string SampleName0 { get; set; }

        [Index(6)] public int Reps0 { get; set; }

        [Index(7)] public int Rejects0 { get; set; }

        [Index(8)] public int VialPosition0 { get; set; }

        [Index(9)] public int VialTypeId1 { get; set; }

        [Index(10)] public string SampleName1 { get; set; }

        [Index(11)] public int Reps1 { get; set; }

        [Index(12)] public int Rejects1 { get; set; }

        [Index(13)] public int VialPosition1 { get; set; }

        [Index(14)] public int VialTypeId2 { get; set; }

        [Index(15)] public string SampleName2 { get; set; }

        [Index(16)] public int Reps2 { get; set; }

        [Index(17)] public int Rejects2 { get; set; }

        [Index(18)] public int VialPosition2 { get; set; }

        [Index(19)] public int VialTypeId3 { get; set; }

        [Index(20)] public string SampleName3 { get; set; }

        [Index(21)] public int Reps3 { get; set; }

        [Index(22)] public int Rejects3 { get; set; }

        [Index(23)] public int VialPosition3 { get; set; }

        [Index(24)] public int FastFlushTime { get; set; }

        [Index(25)] public int NormalFlushTime { get; set; }

        /// <summary>
        /// Kept as raw text, unlike the timestamp at index 32, which goes through the converter.
        /// </summary>
        [Index(26)] public string FirstMeasurementTime { get; set; }

        [Index(27)] public int Interval { get; set; }

        [Index(28)]
        public decimal TOCThreshold { get; set; }

        [Index(29)] public bool AutoRestart { get; set; }

        [Index(30)] public bool IsDeleted { get; set; }

        [Index(31)] public bool UvLampOn { get; set; }

        [Index(32)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset? LastUsedTime { get; set; }

        /// <summary>
        /// Last column of the row at index 33; reading fails if a row ends before it.
        /// </summary>
        [Index(33)] public int UseCount { get; set; }
    }
}
