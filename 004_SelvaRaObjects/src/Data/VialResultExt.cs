/*
 * Holds extra per-vial attributes keyed by the VialResultId it extends: position, rack, flow
 * multipliers, difference criteria, measure flags, and expected and standard values. Fill copies
 * the run-time subset from a RunVial.
 */
namespace SelvaRa.Objects.Data
{
    public class VialResultExt : ObjectBase, ICrcRecord
    {
        /// <summary>
        /// Copies only position, rack, the flow multipliers, the difference criteria and the two
        /// measure flags. The expected values, the standards, MaxPercDiff and PharamActive keep
        /// their current values.
        /// </summary>
        public void Fill(SelvaRa.Objects.DataPro.RunVial runVial)
        {
            VialPosition = runVial.VialPosition;
            RackNumber = runVial.RackNumber;
            SyringeFlowMultiplier = runVial.SyringeFlowMultiplier;
            FlowMultiplier = runVial.FlowMultiplier;
            PercentDiffCriteria = runVial.PercentDiffCriteria;
            // A positive count means measure: MeasureTOC of 2 gives true, while 0 or null gives
            // false, so after Fill this flag is never null. MeasureCond follows the same rule.
            MeasureTOC = runVial.MeasureTOC.GetValueOrDefault() > 0;
            MeasureCond = runVial.MeasureConductivity.GetValueOrDefault() > 0;
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.VialResultId };
        }

        /// <summary>
        /// A zero id marks a row not yet linked to its vial result.
        /// </summary>
        public override bool IsNew => this.VialResultId == 0;

        public long VialResultId { get; set; }
        public short? VialPosition { get; set; }
        public short? RackNumber { get; set; }
        public short? PharamActive { get; set; }
        public decimal? SyringeFlowMultiplier { get; set; }
        public decimal? FlowMultiplier { get; set; }
        public int? PercentDiffCriteria { get; set; }
        public decimal? MaxPercDiff { get; set; }
        public bool? MeasureTOC { get; set; }
        public bool? MeasureCond { get; set; }
        public decimal? ExpectedTC { get; set; }
        public decimal? ExpectedIC { get; set; }
        public decimal? ExpectedSampleTemp { get; set; }
        public decimal? ExpectedSampleTempCond { get; set; }
        public decimal? TempCondCorrection { get; set; }
        public bool? LODByRepMeasurements { get; set; }
        public decimal? ExpectedTOC { get; set; }
        public decimal? ExpectedSampleCond { get; set; }
        public decimal? CondStandard { get; set; }
        public decimal? LinearityStandard { get; set; }
        public int? Crc { get; set; }

        public virtual VialResult VialResult { get; set; }
    }
}
