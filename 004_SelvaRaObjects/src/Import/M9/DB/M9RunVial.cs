/*
 * Holds one M9 vial run read from the database, together with its sample results, exposed as
 * IVialM9ImportRecord like the archive CSV vial record. The properties carry no CSV attributes, so
 * their declared order has no effect on any mapping. Non-nullable ints and bools take their type
 * defaults when unset. The nullable decimals keep a missing measurement distinct from zero.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9RunVial : IVialM9ImportRecord
    {
        public int VialId { get; set; }

        public int ProtocolId { get; set; }

        public DateTimeOffset? DateStarted { get; set; }

        public DateTimeOffset? DateCompleted { get; set; }

        public string SampleName { get; set; }

        public int SampleTypeId { get; set; }

        public short StepNumber { get; set; }

        public int RackNumber { get; set; }

        public int VialPosition { get; set; }

        public int NumberOfReps { get; set; }

        public int NumberOfRejects { get; set; }

        public bool Turbo { get; set; }

        public bool ICR { get; set; }

        public bool AutoReagent { get; set; }

        public decimal? AcidFlowRate { get; set; }

        public decimal? OxidFlowRate { get; set; }

        public decimal? ExpectedTOC { get; set; }

        public decimal? ExpectedTC { get; set; }

        public decimal? ExpectedIC { get; set; }

        public decimal? ExpectedSampleCond { get; set; }

        public decimal? ExpectedSampleTemp { get; set; }

        public bool UVLamp { get; set; }

        public int FastFlushTime { get; set; }

        public int SlowFlushTime { get; set; }

        public decimal? FlowMultiplier { get; set; }

        public bool MeasureTOC { get; set; }

        public bool MeasureCond { get; set; }

        /// <summary>
        /// Result statistics: each measured quantity has an average, standard deviation and
        /// relative standard deviation. TOC also has expected, difference and adjusted values.
        /// </summary>
        public decimal? TOCAvg { get; set; }

        public decimal? TOCStd { get; set; }

        public decimal? TOCRsd { get; set; }

        public decimal? TOCExp { get; set; }

        public decimal? TOCDiff { get; set; }

        public decimal? TOCAdj { get; set; }

        public decimal? SyringeFlowMultiplier { get; set; }

        public decimal? ExpectedSampleTempCond { get; set; }

        public decimal? TCAvg { get; set; }

        public decimal? TCStd { get; set; }

        public decimal? TCRsd { get; set; }

        public decimal? ICAvg { get; set; }

        public decimal? ICStd { get; set; }

        public decimal? ICRsd { get; set; }

        public decimal? RCondAvg { get; set; }

        public decimal? RCondStd { get; set; }

        public decimal? RCondRsd { get; set; }

        public decimal? TempAvg { get; set; }

        public decimal? TempStd { get; set; }

        public decimal? TempRsd { get; set; }

        public decimal? TCondAvg { get; set; }

        public decimal? TCondStd { get; set; }

        public decimal? TCondRsd { get; set; }

        public int? CondAlgorithmId { get; set; }

        public decimal? TempCondCorrection { get; set; }

        public decimal? LinearCoefficient { get; set; }

        public decimal? MaxPercentDifference { get; set; }

        /// <summary>
        /// The only nullable flag, so an absent value stays distinct from false.
        /// </summary>
        public bool? LodbyRepetitiveMeasurements { get; set; }

        public string LotNumber { get; set; }

        public bool Passed { get; set; }

        public int Crc16 { get; set; }

        /// <summary>
        /// DateStarted must be set before this is read; a null start date throws
        /// InvalidOperationException. Only the clock time, without the offset, reaches
        /// ToUnixTimeSeconds.
        /// </summary>
        public long ImportKey => DateStarted.Value.DateTime.ToUnixTimeSeconds();

        public List<ISampleM9ImportRecord> SampleRecords { get; set; }

        /// <summary>
        /// SampleRecords starts empty so samples can be appended without a null check. The public
        /// setter can still replace it with null.
        /// </summary>
        public M9RunVial()
        {
            SampleRecords = new List<ISampleM9ImportRecord>();
        }
    }
}
