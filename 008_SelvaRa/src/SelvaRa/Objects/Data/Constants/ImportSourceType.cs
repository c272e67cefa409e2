/*
 * Lists import sources, each tagged with an ImportSourceInfo attribute naming the
 * ImportServiceType that handles it and the AnalyzerType values it accepts. The attribute can be
 * read through AttributeExtensions.GetAttributeOfType; None (0) carries no attribute, so that
 * lookup returns null for it.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using Attributes;

    public enum ImportSourceType
    {
        None = 0,
        
        /// <summary>
        /// Both DP2 sources accept the M9, M9e and M5310C analyzers, the same three as every M9
        /// source below.
        /// </summary>
        [ImportSourceInfo(ImportServiceType.DP2, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        DP2_DB = 1,

        [ImportSourceInfo(ImportServiceType.DP2, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        DP2_Archive = 2,

        /// <summary>
        /// M500 sources accept only the M500 and M500e analyzers, whether read from a zip or a
        /// single file.
        /// </summary>
        [ImportSourceInfo(ImportServiceType.M500, AnalyzerType.M500, AnalyzerType.M500e)]
        M500_Zip = 3,

        [ImportSourceInfo(ImportServiceType.M500, AnalyzerType.M500, AnalyzerType.M500e)]
        M500_Single_File = 4,

        /// <summary>
        /// FHRL sources pair the FHRL service with the FHRL and FHRLe analyzers.
        /// </summary>
        [ImportSourceInfo(ImportServiceType.FHRL, AnalyzerType.FHRL, AnalyzerType.FHRLe)]
        FHRL_Data_History = 5,

        [ImportSourceInfo(ImportServiceType.FHRL, AnalyzerType.FHRL, AnalyzerType.FHRLe)]
        FHRL_Calibration_History = 6,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_Data_History = 7,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_Calibration_History = 8,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_Verification_History = 9,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_Validation_History = 10,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_Error_History = 11,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_Audit_History = 12,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_Archive = 13,

        [ImportSourceInfo(ImportServiceType.M9, AnalyzerType.M9, AnalyzerType.M9e, AnalyzerType.M5310C)]
        M9_DB = 14,

        /// <summary>
        /// The three M900 sources go through the NH service, while DP_900 below accepts the same
        /// _900 and _5310C analyzers through the DP900 service.
        /// </summary>
        [ImportSourceInfo(ImportServiceType.NH, AnalyzerType._900, AnalyzerType._5310C)]
        M900_Calibration_History = 15,

        [ImportSourceInfo(ImportServiceType.NH, AnalyzerType._900, AnalyzerType._5310C)]
        M900_Data_History = 16,

        [ImportSourceInfo(ImportServiceType.NH, AnalyzerType._900, AnalyzerType._5310C)]
        M900_Audit_Trail = 17,

        /// <summary>
        /// CheckPoint sources accept only the CheckPoint analyzer.
        /// </summary>
        [ImportSourceInfo(ImportServiceType.CP, AnalyzerType.CheckPoint)]
        CheckPoint_Calibration_History = 18,

        [ImportSourceInfo(ImportServiceType.CP, AnalyzerType.CheckPoint)]
        CheckPoint_Data_History = 19,

        [ImportSourceInfo(ImportServiceType.CP, AnalyzerType.CheckPoint)]
        CheckPoint_Error_History = 20,

        /// <summary>
        /// SelvaRa sources map to AnalyzerType.Dynamic rather than to a fixed model.
        /// </summary>
        [ImportSourceInfo(ImportServiceType.SelvaRa, AnalyzerType.Dynamic)]
        SelvaRa_DB = 21,

        [ImportSourceInfo(ImportServiceType.SelvaRa, AnalyzerType.Dynamic)]
        SelvaRa_Archive = 22,

        [ImportSourceInfo(ImportServiceType.DP900, AnalyzerType._900, AnalyzerType._5310C)]
        DP_900 = 23,

        /// <summary>
        /// Unknown carries an attribute pairing None with None, unlike the untagged None member.
        /// </summary>
        [ImportSourceInfo(ImportServiceType.None, AnalyzerType.None)]
        Unknown = 24
    }
}
