/*
 * Stores the result of one vial run: its analyzer, timing, sample and lot identifiers, run
 * options, measured statistics, expected and adjusted values, and a nullable CRC. It is keyed by a
 * 64-bit VialResultId. Extra fields sit in a VialResultExt that shares the same id, and
 * SampleResults holds its child rows.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class VialResult : ObjectBase, ICrcRecord
    {
        #region Constructor
        /// <summary>
        /// SampleResults starts as an empty HashSet, so children can be added without a null check.
        /// </summary>
        public VialResult()
        {
            SampleResults = new HashSet<SampleResult>();
        }

        #endregion Constructor

        #region IObject Implementation

        public override object[] GetKeyValues()
        {
            return new object[] { VialResultId };
        }

        /// <summary>
        /// A VialResultId of 0 marks an unsaved result.
        /// </summary>
        public override bool IsNew
        {
            get { return VialResultId == 0; }
        }

        #endregion IObject Implementation

        #region Database Fields

        /// <summary>
        /// The id is a long, unlike the int ids of the other records, so it can exceed the int
        /// range.
        /// </summary>
        public long VialResultId { get; set; }
        public int? ProtocolResultId { get; set; }
        public int? SampleTypeId { get; set; }
        public int? VialModeId { get; set; }
        /// <summary>
        /// AnalyzerId and ImportKey are not nullable, so every result carries both, with 0 as the
        /// default when unset.
        /// </summary>
        public int AnalyzerId { get; set; }

        public string SampleName { get; set; }
        public short? StepNumber { get; set; }
        public short? RepetitionCount { get; set; }
        public short? RejectionCount { get; set; }
        public DateTimeOffset? StartedDate { get; set; }
        public DateTimeOffset? CompleteDate { get; set; }
        public DateTimeOffset? ExpirationDate { get; set; }
        public long ImportKey { get; set; }
        public string PartNumber { get; set; }
        public string LotNumber { get; set; }
        /// <summary>
        /// Because this is nullable, it holds three states: true, false or no value.
        /// </summary>
        public bool? Passed { get; set; }

        public bool? AutoReagent { get; set; }
        public bool? Turbo { get; set; }
        public bool? ICR { get; set; }
        public bool? UVLamp { get; set; }
        public bool? Acidified { get; set; }
        public int? FastFlushTime { get; set; }
        public int? SlowFlushTime { get; set; }
        public decimal? AcidFlowRate { get; set; }
        public decimal? OxidFlowRate { get; set; }

        /// <summary>
        /// Each measured quantity has an Avg, Std and Rsd triple, and all of them are nullable
        /// decimals. A missing statistic stays null rather than zero.
        /// </summary>
        public decimal? tocAvg { get; set; }
        public decimal? tocStd { get; set; }
        public decimal? tocRsd { get; set; }
        public decimal? tcAvg { get; set; }
        public decimal? tcStd { get; set; }
        public decimal? tcRsd { get; set; }
        public decimal? icAvg { get; set; }
        public decimal? icStd { get; set; }
        public decimal? icRsd { get; set; }
        public decimal? rCondAvg { get; set; }
        public decimal? rCondStd { get; set; }
        public decimal? rCondRsd { get; set; }
        public decimal? tempAvg { get; set; }
        public decimal? tempStd { get; set; }
        public decimal? tempRsd { get; set; }
        public decimal? tCondAvg { get; set; }
        public decimal? tCondStd { get; set; }
        public decimal? tCondRsd { get; set; }
        /// <summary>
        /// Expected, PercentDiff and Adjusted are independent nullable columns, and nothing in this
        /// class computes one from another.
        /// </summary>
        public decimal? Expected { get; set; }
        public decimal? PercentDiff { get; set; }
        public decimal? Adjusted { get; set; }
        public decimal? CondLinearCoefficient { get; set; }
        public int? CondAlgorithmId { get; set; }

        public decimal? RefTemp { get; set; }
        public decimal? ConcentrationPpb { get; set; }

        public int? Crc { get; set; }

        #endregion Database Fields

        #region Children

        public virtual Analyzer Analyzer { get; set; }
        public virtual ProtocolResult ProtocolResult { get; set; }
        public virtual ICollection<SampleResult> SampleResults { get; set; }
        public virtual SampleType SampleType { get; set; }
        /// <summary>
        /// VialResultExt is keyed by the same VialResultId, so it pairs one-to-one with this
        /// result.
        /// </summary>
        public virtual VialResultExt VialResultExt { get; set; }
        #endregion
    }
}
