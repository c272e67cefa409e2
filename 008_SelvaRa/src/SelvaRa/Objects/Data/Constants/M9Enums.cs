namespace SelvaRa.Objects.Data.Constants
{
    using SelvaRa.Objects.Data.Attributes;

    /// <summary>
    /// Each calculation names its image file. Linearity and Rsquared share Linearity.png, and None
    /// has an empty name.
    /// </summary>
    public enum M9CalculationType
    {
        [CalculationInfo("")]
        None,
        [CalculationInfo("Accuracy.png")]
        Accuracy,
        [CalculationInfo("Precision.png")]
        Precision,
        [CalculationInfo("AutoreagentVer.png")]
        Autoreagent,
        [CalculationInfo("ICR_Percent_Diff.png")]
        ICR,
        [CalculationInfo("SDBS.png")]
        SDBS,
        [CalculationInfo("Linearity.png")]
        Linearity,
        [CalculationInfo("Intercept.png")]
        Intercept,
        [CalculationInfo("Robustness.png")]
        Robustness,
        [CalculationInfo("SC_PercentDiff.png")]
        SC,
        [CalculationInfo("SP_PercentDiff.png")]
        SinglePoint,
        [CalculationInfo("Specificity.png")]
        Specificity,
        [CalculationInfo("SystemSuit.png")]
        SystemSuitability,
        [CalculationInfo("CellConst.png")]
        SCPharma,
        [CalculationInfo("CondMeter.png")]
        SCMeter,
        [CalculationInfo("Linearity.png")]
        Rsquared,
        [CalculationInfo("TocRemoval.png")]
        TocRemoval,
        [CalculationInfo("RMeasurements.png")]
        RepetitiveMeasurements,
        [CalculationInfo("PercentDifference.png")]
        UserCriteria
    }

    /// <summary>
    ///     An enumeration of the possible types of protocols.
    /// </summary>
    public enum M9ImportProtocolType
    {   
        /// <summary>
        ///     A procotol generated in the Grab Mode of the M9 instrument.
        /// </summary>
        GRAB_PROTOCOL,
        /// <summary>
        ///     A procotol generated in the Online Mode of the M9 instrument.
        /// </summary>
        ONLINE_PROTOCOL,
        /// <summary>
        ///     A procotol generated with an Autosampler.
        /// </summary>
        AUTOSAMPLER_PROTOCOL,
        /// <summary>
        ///     A procotol generated using the Multi-Grab feature of the M9 instrument.
        /// </summary>
        MULTI_GRAB_PROTOCOL,
        /// <summary>
        ///     A procotol generated from a calibration procedure.
        /// </summary>
        CALIBRATION_PROTOCOL,
        /// <summary>
        ///     A procotol generated during a verification procedure.
        /// </summary>
        VERIFICATION_PROTOCOL,
        /// <summary>
        ///     A procotol generated during a validation procedure.
        /// </summary>
        VALIDATION_PROTOCOL,
        /// <summary>
        ///     An unrecognized protocol.
        /// </summary>
        INVALID_PROTOCOL
    };

    /// <summary>
    /// ConductivityAutozero sits apart at -20. The rest count up from Calibration at 1, so
    /// SampleConductivityVerification is 2 and ResistanceVerification is 19.
    /// </summary>
    public enum M9SystemProtocolResultType
    {
        /// <summary>
        /// This is the only negative value, so code that treats values of 0 or below as empty will
        /// skip it.
        /// </summary>
        ConductivityAutozero =      -20,
        None =                      0,
        Calibration =               1,
        SampleConductivityVerification,
        TocAutoZero,
        TcIcConductivityAutoZero,
        SystemSuitability,
        SterileWaterSuitability,
        SinglePointVerification,
        TurboSinglePointVerification,
        AccuracyPrecision,
        AutoreagentVerification,
        Robustness,
        Specificity,
        Linearity,
        IcrValidation,
        SdbsSuitability,
        ConductivityCal,
        UserProtocol,
        SampleCondLinearity,
        ResistanceVerification
    }
}
