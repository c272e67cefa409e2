/*
 * Describes one entry of a protocol: its rack and position, repetitions, flow rates, expected
 * measurement values, flush times and audit stamps. It also links to its protocol, its sample
 * type, and the users who created and last updated it.
 */
using System;

namespace SelvaRa.Objects.DataPro
{
    public class Vial
    {
        /// <summary>
        /// Vial_ID and Protocol_ID are plain ints, so they always hold a value. Most other columns
        /// are nullable and stay null until set.
        /// </summary>
        public int Vial_ID { get; set; }
        public int Protocol_ID { get; set; }
        public Nullable<int> SampleType_ID { get; set; }
        public Nullable<short> StepNumber { get; set; }
        public Nullable<short> RackNumber { get; set; }
        public Nullable<short> VialPosition { get; set; }
        public Nullable<short> NumberOfRepititions { get; set; }
        public Nullable<short> NumberOfRejections { get; set; }
        public Nullable<short> Turbo { get; set; }
        public Nullable<short> Icr { get; set; }
        public Nullable<short> AutoReagent { get; set; }
        public Nullable<decimal> AcidFlowRate { get; set; }
        public Nullable<decimal> OxidFlowRate { get; set; }
        public Nullable<decimal> ExpectedTOC { get; set; }
        public Nullable<decimal> ExpectedTC { get; set; }
        public Nullable<decimal> ExpectedIC { get; set; }
        public Nullable<decimal> ExpectedSampleConductivity { get; set; }
        public Nullable<decimal> ExpectedSampleTemp { get; set; }
        public Nullable<decimal> ExpectedTempCorrectedConductivity { get; set; }
        public Nullable<short> UVLamp { get; set; }
        public Nullable<int> FastFlushTime { get; set; }
        public Nullable<int> SlowFlushTime { get; set; }
        public Nullable<decimal> FlowMultiplier { get; set; }
        /// <summary>
        /// These nullable bools give three states: true, false and not set.
        /// </summary>
        public Nullable<bool> MeasureTOC { get; set; }
        public Nullable<bool> MeasureConductivity { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> LastUpdatedDate { get; set; }
        public Nullable<int> LastUpdatedBy { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public string SampleName { get; set; }
        public Nullable<decimal> SyringeFlowMultiplier { get; set; }
        /// <summary>
        /// CondAlgorithm and CondLinearCoefficient are not nullable, so an unset instance reports 0
        /// for both rather than null.
        /// </summary>
        public int CondAlgorithm { get; set; }
        public decimal CondLinearCoefficient { get; set; }
        public Nullable<int> ConcentrationPpb { get; set; }
        public Nullable<int> PercentDiffCriteria { get; set; }
    
        /// <summary>
        /// The navigation properties are virtual so a derived type can override them. Each pairs
        /// with an id above: Protocol_ID, SampleType_ID, CreatedBy and LastUpdatedBy.
        /// </summary>
        public virtual Protocol Protocol { get; set; }
        public virtual SampleType SampleType { get; set; }
        public virtual User CreatedByUser { get; set; }
        public virtual User LastUpdatedByUser { get; set; }
    }
}
