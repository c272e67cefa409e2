/*
 * Holds one vial row of an M9 archive CSV, bound by column positions 0–57. It also acts as the
 * parent of the sample rows belonging to that vial. Its fields match M9RunVial, so archive and
 * database vials both reach consumers as IVialM9ImportRecord. ImportKey and SampleRecords are
 * marked Ignore, so CsvHelper neither reads nor writes them. Nothing in this class fills
 * SampleRecords; callers add the matching samples after parsing.
 */
using System;
using System.Collections.Generic;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9.Archive
{
    public class M9ArchiveVialRecord : IVialM9ImportRecord
    {
        [Index(0)]
        public int VialId { get; set; }

        [Index(1)]
        public int ProtocolId { get; set; }

        /// <summary>
        /// Dates use DateOffsetTypeConverter. DateStarted must hold a value before ImportKey is
        /// read.
        /// </summary>
        [Index(2), TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? DateStarted { get; set; }

        [Index(3), TypeConverter(typeof(DateOffsetTypeConverter))]
        public DateTimeOffset? DateCompleted { get; set; }

        [Index(4)]
        public string SampleName { get; set; }

        [Index(5)]
        public int SampleTypeId { get; set; }

        [Index(6)]
        public short StepNumber { get; set; }

        [Index(7)]
        public int RackNumber { get; set; }

        [Index(8)]
        public int VialPosition { get; set; }

        [Index(9)]
        public int NumberOfReps { get; set; }

        [Index(10)]
        public int NumberOfRejects { get; set; }

        /// <summary>
        /// Turbo, ICR and AutoReagent are non-nullable bools, so these columns need text that
        /// CsvHelper accepts as a boolean.
        /// </summary>
        [Index(11)]
        public bool Turbo { get; set; }

        [Index(12)]
        public bool ICR { get; set; }

        [Index(13)]
        public bool AutoReagent { get; set; }

        [Index(14)]
        public decimal? AcidFlowRate { get; set; }

        [Index(15)]
        public decimal? OxidFlowRate { get; set; }

        [Index(16)]
        public decimal? ExpectedTOC { get; set; }

        [Index(17)]
        public decimal? ExpectedTC { get; set; }

        [Index(18)]
        public decimal? ExpectedIC { get; set; }

        [Index(19)]
        public decimal? ExpectedSampleCond { get; set; }

        [Index(20)]
        public decimal? ExpectedSampleTemp { get; set; }

        [Index(21)]
        public bool UVLamp { get; set; }

        [Index(22)]
        public int FastFlushTime { get; set; }

        [Index(23)]
        public int SlowFlushTime { get; set; }

        [Index(24)]
        public decimal? FlowMultiplier { get; set; }

        [Index(25)]
        public bool MeasureTOC { get; set; }

        [Index(26)]
        public bool MeasureCond { get; set; }

        /// <summary>
        /// Columns 27–49 hold result statistics as an average, standard deviation and relative
        /// standard deviation per measured quantity. The TOC group adds expected, difference and
        /// adjusted values at columns 30–32.
        /// </summary>
        [Index(27)]
        public decimal? TOCAvg { get; set; }

        [Index(28)]
        public decimal? TOCStd { get; set; }

        [Index(29)]
        public decimal? TOCRsd { get; set; }

        [Index(30)]
        public decimal? TOCExp { get; set; }

        [Index(31)]
        public decimal? TOCDiff { get; set; }

        [Index(32)]
        public decimal? TOCAdj { get; set; }

        [Index(33)]
        public decimal? SyringeFlowMultiplier { get; set; }

        [Index(34)]
        public decimal? ExpectedSampleTempCond { get; set; }

        [Index(35)]
        public decimal? TCAvg { get; set; }

        [Index(36)]
        public decimal? TCStd { get; set; }

        [Index(37)]
        public decimal? TCRsd { get; set; }

        [Index(38)]
        public decimal? ICAvg { get; set; }

        [Index(39)]
        public decimal? ICStd { get; set; }

        [Index(40)]
        public decimal? ICRsd { get; set; }

        [Index(41)]
        public decimal? RCondAvg { get; set; }

        [Index(42)]
        public decimal? RCondStd { get; set; }

        [Index(43)]
        public decimal? RCondRsd { get; set; }

        [Index(44)]
        public decimal? TempAvg { get; set; }

        [Index(45)]
        public decimal? TempStd { get; set; }

        [Index(46)]
        public decimal? TempRsd { get; set; }

        [Index(47)]
        public decimal? TCondAvg { get; set; }

        [Index(48)]
        public decimal? TCondStd { get; set; }

        [Index(49)]
        public decimal? TCondRsd { get; set; }

        [Index(50)]
        public int? CondAlgorithmId { get; set; }

        [Index(51)]
        public decimal? TempCondCorrection { get; set; }

        /// <summary>
        /// LotNumber and Passed sit at columns 52–53, before LinearCoefficient. M9RunVial declares
        /// them in another order, but only this positional mapping depends on the order.
        /// </summary>
        [Index(52)]
        public string LotNumber { get; set; }

        [Index(53)]
        public bool Passed { get; set; }

        [Index(54)]
        public decimal? LinearCoefficient { get; set; }

        [Index(55)]
        public decimal? MaxPercentDifference { get; set; }

        /// <summary>
        /// Nullable unlike the other flags, so a missing value can be kept as null instead of being
        /// forced to false.
        /// </summary>
        [Index(56)]
        public bool? LodbyRepetitiveMeasurements { get; set; }

        [Index(57)]
        public int Crc16 { get; set; }

        /// <summary>
        /// Reads DateStarted.Value, so a row without a start date throws InvalidOperationException
        /// here. Taking .DateTime passes on only the clock time, without its offset.
        /// </summary>
        [Ignore]
        public long ImportKey => DateStarted.Value.DateTime.ToUnixTimeSeconds();

        [Ignore]
        public List<ISampleM9ImportRecord> SampleRecords { get; set; }

        /// <summary>
        /// Starting with an empty list lets callers append samples without a null check.
        /// </summary>
        public M9ArchiveVialRecord()
        {
            SampleRecords = new List<ISampleM9ImportRecord>();
        }
    }
}
