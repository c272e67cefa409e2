/*
 * Holds extra per-vial settings and expected values for a VialResult. It is keyed by that result's
 * VialResultId instead of an id of its own, so each extension row matches one VialResult.
 */
namespace SelvaRa.Objects.Data
{
    public class VialResultExt : ObjectBase, ICrcRecord
    {
        #region IObject Implementation

        public override object[] GetKeyValues()
        {
            return new object[] { VialResultId };
        }

        public override bool IsNew
        {
            // IsNew stays true while VialResultId is 0, so an extension counts as new until a
            // nonzero id is assigned.
            get { return VialResultId == 0; }
        }

        #endregion IObject Implementation

        #region Database Fields

        public long VialResultId { get; set; }
        public short? VialPosition { get; set; }
        public short? RackNumber { get; set; }
        public short? PharamActive { get; set; }
        public decimal? SyringeFlowMultiplier { get; set; }
        public decimal? FlowMultiplier { get; set; }
        public int? PercentDiffCriteria { get; set; }
        public decimal? MaxPercDiff { get; set; }

        /// <summary>
        /// These flags are nullable, so an unset flag reads as null and is distinct from false.
        /// </summary>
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

        /// <summary>
        /// This is nullable, so a row can be saved without a CRC value.
        /// </summary>
        public int? Crc { get; set; }
 
        #endregion Database Fields

        #region Children

        public virtual VialResult VialResult { get; set; }

        #endregion
    }
}
