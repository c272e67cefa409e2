using SelvaRa.Objects.Data.Interfaces;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M9
{
    /// <summary>
    /// Represents the M9 object's Vial import file's format columns.  The vial table includes reps table because the way they import data.
    /// </summary>
    /// <seealso cref="SelvaRa.Objects.Data.Interfaces.IImportRecord" />
    public interface IVialM9ImportRecord : IImportRecord
    {
        //
        // Summary:
        //     Gets or sets the VialId value.
        int VialId { get; set; }
        //
        // Summary:
        //     Gets or sets the ProtocolId value.
        int ProtocolId { get; set; }
        //
        // Summary:
        //     Gets or sets the DateStarted value.
        DateTimeOffset? DateStarted { get; set; }
        //
        // Summary:
        //     Gets or sets the DateCompleted value.
        DateTimeOffset? DateCompleted { get; set; }
        //
        // Summary:
        //     Gets or sets the SampleName value.
        string SampleName { get; set; }
        //
        // Summary:
        //     Gets or sets the SampleTypeId value.
        int SampleTypeId { get; set; }
        //
        // Summary:
        //     Gets or sets the StepNumber value.
        short StepNumber { get; set; }
        //
        // Summary:
        //     Gets or sets the RackNumber value.
        int RackNumber { get; set; }
        //
        // Summary:
        //     Gets or sets the VialPosition value.
        int VialPosition { get; set; }
        //
        // Summary:
        //     Gets or sets the NumberOfReps value.
        int NumberOfReps { get; set; }
        //
        // Summary:
        //     Gets or sets the NumberOfRejects value.
        int NumberOfRejects { get; set; }
        //
        // Summary:
        //     Gets or sets the Turbo value.
        bool Turbo { get; set; }
        //
        // Summary:
        //     Gets or sets the ICR value.
        bool ICR { get; set; }
        //
        // Summary:
        //     Gets or sets the AutoReagent value.
        bool AutoReagent { get; set; }
        //
        // Summary:
        //     Gets or sets the AcidFlowRate value.
        decimal? AcidFlowRate { get; set; }
        //
        // Summary:
        //     Gets or sets the OxidFlowRate value.
        decimal? OxidFlowRate { get; set; }
        //
        // Summary:
        //     Gets or sets the ExpectedTOC value.
        decimal? ExpectedTOC { get; set; }
        //
        // Summary:
        //     Gets or sets the ExpectedTC value.
        decimal? ExpectedTC { get; set; }
        //
        // Summary:
        //     Gets or sets the ExpectedIC value.
        decimal? ExpectedIC { get; set; }
        //
        // Summary:
        //     Gets or sets the ExpectedSampleCond value.
        decimal? ExpectedSampleCond { get; set; }
        //
        // Summary:
        //     Gets or sets the ExpectedSampleTemp value.
        decimal? ExpectedSampleTemp { get; set; }
        //
        // Summary:
        //     Gets or sets the UVLamp value.
        bool UVLamp { get; set; }
        //
        // Summary:
        //     Gets or sets the FastFlushTime value.
        int FastFlushTime { get; set; }
        //
        // Summary:
        //     Gets or sets the SlowFlushTime value.
        int SlowFlushTime { get; set; }
        //
        // Summary:
        //     Gets or sets the FlowMultiplier value.
        decimal? FlowMultiplier { get; set; }
        //
        // Summary:
        //     Gets or sets the MeasureTOC value.
        bool MeasureTOC { get; set; }
        //
        // Summary:
        //     Gets or sets the MeasureCond value.
        bool MeasureCond { get; set; }
        //
        // Summary:
        //     Gets or sets the TOCAvg value.
        decimal? TOCAvg { get; set; }
        //
        // Summary:
        //     Gets or sets the TOCStd value.
        decimal? TOCStd { get; set; }
        //
        // Summary:
        //     Gets or sets the TOCRsd value.
        decimal? TOCRsd { get; set; }
        //
        // Summary:
        //     Gets or sets the TOCExp value.
        decimal? TOCExp { get; set; }
        //
        // Summary:
        //     Gets or sets the TOCDiff value.
        decimal? TOCDiff { get; set; }
        //
        // Summary:
        //     Gets or sets the TOCAdj value.
        decimal? TOCAdj { get; set; }
        //
        // Summary:
        //     Gets or sets the SyringeFlowMultiplier value.
        decimal? SyringeFlowMultiplier { get; set; }
        //
        // Summary:
        //     Gets or sets the ExpectedSampleTempCond value.
        decimal? ExpectedSampleTempCond { get; set; }
        //
        // Summary:
        //     Gets or sets the TCAvg value.
        decimal? TCAvg { get; set; }
        //
        // Summary:
        //     Gets or sets the TCStd value.
        decimal? TCStd { get; set; }
        //
        // Summary:
        //     Gets or sets the TCRsd value.
        decimal? TCRsd { get; set; }
        //
        // Summary:
        //     Gets or sets the ICAvg value.
        decimal? ICAvg { get; set; }
        //
        // Summary:
        //     Gets or sets the ICStd value.
        decimal? ICStd { get; set; }
        //
        // Summary:
        //     Gets or sets the ICRsd value.
        decimal? ICRsd { get; set; }
        //
        // Summary:
        //     Gets or sets the RCondAvg value.
        decimal? RCondAvg { get; set; }
        //
        // Summary:
        //     Gets or sets the RCondStd value.
        decimal? RCondStd { get; set; }
        //
        // Summary:
        //     Gets or sets the RCondRsd value.
        decimal? RCondRsd { get; set; }
        //
        // Summary:
        //     Gets or sets the TempAvg value.
        decimal? TempAvg { get; set; }
        //
        // Summary:
        //     Gets or sets the TempStd value.
        decimal? TempStd { get; set; }
        //
        // Summary:
        //     Gets or sets the TempRsd value.
        decimal? TempRsd { get; set; }
        //
        // Summary:
        //     Gets or sets the TCondAvg value.
        decimal? TCondAvg { get; set; }
        //
        // Summary:
        //     Gets or sets the TCondStd value.
        decimal? TCondStd { get; set; }
        //
        // Summary:
        //     Gets or sets the TCondRsd value.
        decimal? TCondRsd { get; set; }
        //
        // Summary:
        //     Gets or sets the CondAlgorithmId value.
        int? CondAlgorithmId { get; set; }
        //
        // Summary:
        //     Gets or sets the TempCondCorrection value.
        decimal? TempCondCorrection { get; set; }
        //
        // Summary:
        //     Gets or sets the LotNumber value.
        string LotNumber { get; set; }
        //
        // Summary:
        //     Gets or sets the Passed value.
        bool Passed { get; set; }
        //
        // Summary:
        //     Gets or sets the LinearCoefficient value.
        decimal? LinearCoefficient { get; set; }
        //
        // Summary:
        //     Gets or sets the MaxPercentDifference value.
        decimal? MaxPercentDifference { get; set; }
        //
        // Summary:
        //     Gets or sets the LODByRepetitiveMeasurements value.
        bool? LodbyRepetitiveMeasurements { get; set; }
        //
        // Summary:
        //     Gets or sets the CRC16 value.
        int Crc16 { get; set; }
        /// <summary>
        /// Holds the repetitions that belong to this vial. Each item also carries its own VialId
        /// and RepeatNum, and nothing here keeps them matching this vial's VialId. The count is not
        /// tied to NumberOfReps or NumberOfRejects, so compare them explicitly if they must agree.
        /// The Avg, Std and Rsd fields on this record are stored values, not computed from this
        /// list, so editing the list does not update them. The property is a settable reference
        /// with no initializer in the contract, so it may be null. Check for null before iterating
        /// or adding.
        /// </summary>
        List<ISampleM9ImportRecord> SampleRecords { get; set; }
    }
}
