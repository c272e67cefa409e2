namespace SelvaRa.Objects.Data.Constants
{
    /// <summary>
    /// The type of a sample
    /// </summary>
    public enum SampleType
    {
        /// <summary>
        /// Unknown Type
        /// </summary>
        Unknown,
        /// <summary>
        /// Sample
        /// </summary>
        Sample,
        /// <summary>
        /// Rinse
        /// </summary>
        WFlush,
        /// <summary>
        /// Blank
        /// </summary>
        Blank,
        /// <summary>
        /// Check Standard
        /// </summary>
        CheckStandard,
        /// <summary>
        /// All values here are implicit. Cleanup is 5, Rs is 7 and Robustness is 11, so inserting a
        /// member anywhere renumbers every member after it.
        /// </summary>
        Cleanup,
        /// <summary>
        /// Linearity
        /// </summary>
        Linearity,
        /// <summary>
        /// Rs, Rss, Accuracy, Specificity and Robustness are 7 to 11 and have no summary text.
        /// </summary>
        Rs,
        Rss,
        Accuracy,
        Specificity,
        Robustness,
        
        /// <summary>
        /// Emergency
        /// </summary>
        Emergency,

        /// <summary>
        /// JP
        /// </summary>
        // ReSharper disable once InconsistentNaming
        JP,
        /// <summary>
        /// Obsolete IC Calibration (DP2 use only)
        /// </summary>
        ICCal_Deprecated,
        /// <summary>
        /// Obsolete TOC Calibration (DP2 use only)
        /// </summary>
        TOCCal_Deprecated,
        /// <summary>
        /// Obsolete Conductivity Calibration/Verification (DP2 use only)
        /// </summary>
        CondCalVer_Deprecated,
        /// <summary>
        /// Unknown Influent
        /// </summary>
        Influent,
        /// <summary>
        /// Unknown Effluent
        /// </summary>
        Effluent,
        /// <summary>
        /// Standard Sample
        /// </summary>
        Standard,
        /// <summary>
        /// TOC Calibration
        /// </summary>
        TOC_Calibration,
        /// <summary>
        /// TOC Verification
        /// </summary>
        TOC_Verification,
        /// <summary>
        /// IC Calibration
        /// </summary>
        IC_Calibration,
        /// <summary>
        /// IC Verification
        /// </summary>
        IC_Verification,
        /// <summary>
        /// Conductivity/Resistivity Calibration
        /// </summary>
        Cond_Calibration,
        /// <summary>
        /// Conductivity/Resistivity Verification
        /// </summary>
        Cond_Verification,
        /// <summary>
        /// TOC Validation
        /// </summary>
        TOC_Validation,
        /// <summary>
        /// IC Validation
        /// </summary>
        IC_Validation,
        /// <summary>
        /// Conductivity/Resistivity Validation
        /// </summary>
        Cond_Validation,
        /// <summary>
        /// Sample Suitability Criteria 
        /// </summary>
        Sample_Criteria,
        /// <summary>
        /// M500 - Syringe Flush
        /// </summary>
        Syringe_Flush,
        /// <summary>
        /// Nist_Resistor is the last member, at 31.
        /// </summary>
        Nist_Resistor
    }
}
