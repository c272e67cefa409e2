/*
 * Declares the constants the M500 import side works with: parse fields flagged by
 * M500ParseFieldInfo, parse template kinds, import file kinds described by M500ImportFileInfo, and
 * numbered protocol result kinds. Nothing here runs. The attributes hold per-member metadata, so
 * the attribute arguments are themselves the data. Members without an explicit value take their
 * position as the underlying integer, so reordering or inserting a member shifts the value of
 * every member after it.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using SelvaRa.Objects.Data.Attributes;

    /// <summary>
    /// Each field carries two flags, required and map-locally. Ten members are required, and six
    /// map locally: TOC, IC, TC, RCond, Temp and TCond. Every member that maps locally is also
    /// required, and Header, RepTime, Summary and TCondParams are required without mapping locally.
    /// </summary>
    public enum M500FieldType
    {
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: false)]
        Header,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Version_Key,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Timestamp,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: false)]
        RepTime,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: true)]
        TOC,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: true)]
        IC,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Cond_Standard,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Linearity_Standard,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: true)]
        TC,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: true)]
        RCond,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: true)]
        Temp,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: true)]
        TCond,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        IsResistivityPF,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        PharmaTocPF,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        PharamCondPF,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Percent_Diff,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Expected,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Adjusted,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: false)]
        Summary,
        [M500ParseFieldInfo(isRequired: true, isToMapLocally: false)]
        TCondParams,
        [M500ParseFieldInfo(isRequired: false, isToMapLocally: false)]
        Completion_Status
    }

    /// <summary>
    /// None takes 0, the value an unset field of this type holds; the other members follow as 1 to
    /// 5 in order.
    /// </summary>
    public enum M500FileParseTemplateType
    {
        None,
        Header,
        VialData,
        Summary,
        TCondParams,
        CompletionStatus,
    }

    /// <summary>
    /// Each member pairs an ImportDataType with a number, a name string, a title string and a
    /// second number. The title is non-empty exactly for the Calibration_History,
    /// Verification_History and Validation_History kinds. Six members use ImportDataType.None:
    /// NONE, ACCESS_LEVEL_LIST, USER_LIST, SYSTEM_CONSTANTS, SYSTEM_SETTINGS and UNIT_TEST.
    /// </summary>
    public enum M500ImportFileType
    {
        /// <summary>
        /// NONE and UNIT_TEST share the name string "?", so that string does not single out one
        /// member; every other name string is distinct.
        /// </summary>
        [M500ImportFileInfo(ImportDataType.None, 0, "?", "", 0)]
        NONE,
        [M500ImportFileInfo(ImportDataType.None, 400, "Access_Level_List", "", 100)]
        ACCESS_LEVEL_LIST,
        [M500ImportFileInfo(ImportDataType.Verification_History, 1136, "Acc_Prec_Ver", "TOC Accuracy/Precision Verification", 101)]
        ACCURACY_PRECISION_VERIFICATION,
        [M500ImportFileInfo(ImportDataType.Audit_Trail, 544, "AuditTrail", "", 102)]
        AUDIT_TRAIL,
        /// <summary>
        /// The first number repeats: 1552 appears here and on SAMPLE_CONDUCTIVITY_VERIFICATION, and
        /// 1056 appears on SDBS_SUITABILITY, SYSTEM_CONSTANTS and SYSTEM_SETTINGS. That number
        /// alone cannot tell these file kinds apart.
        /// </summary>
        [M500ImportFileInfo(ImportDataType.Verification_History, 1552, "Cell_Cal_Ver", "Cell Calibration Verification", 101)]
        CELL_CALIBRATION_VERIFICATION,
        [M500ImportFileInfo(ImportDataType.Validation_History, 2144, "Cond_Linearity", "Sample Conductivity Linearity", 103)]
        CONDUCTIVITY_LINEARITY,
        [M500ImportFileInfo(ImportDataType.Error_History, 336, "Errors", "", 103)]
        ERROR_HISTORY,
        [M500ImportFileInfo(ImportDataType.Data_History, 608, "Method_List", "", 104)]
        METHOD_LIST,
        [M500ImportFileInfo(ImportDataType.Calibration_History, 1616, "MP_Cond_Cal", "Sample Conductivity Multi-point Calibration", 102)]
        MULTI_POINT_CONDUCTIVITY_CALIBRATION,
        [M500ImportFileInfo(ImportDataType.Calibration_History, 2864, "MP_TOC_Cal", "TOC Multi-point Calibration", 101)]
        MULTI_POINT_TOC_CALIBRATION,
        [M500ImportFileInfo(ImportDataType.Validation_History, 2240, "Online_TOC_LOD_LOQ", "Online TOC LOD/LOQ", 101)]
        ONLINE_TOC_LOD_LOQ,
        [M500ImportFileInfo(ImportDataType.Verification_History, 208, "Resistance_Ver", "Resistance Verification", 102)]
        RESISTANCE_VERIFICATION,
        [M500ImportFileInfo(ImportDataType.Data_History, 400, "Result", "", 104)]
        ONLINE_DATA_HISTORY,
        [M500ImportFileInfo(ImportDataType.Validation_History, 1264, "Robustness", "Robustness", 100)]
        ROBUSTNESS,
        [M500ImportFileInfo(ImportDataType.Verification_History, 1552, "Sample_Cond_Ver", "Sample Conductivity Verification", 101)]
        SAMPLE_CONDUCTIVITY_VERIFICATION,
        [M500ImportFileInfo(ImportDataType.Calibration_History, 208, "Sample_Cond_Zero", "Sample Conductivity Autozero", 104)]
        SAMPLE_CONDUCTIVITY_AUTOZERO,
        [M500ImportFileInfo(ImportDataType.Validation_History, 1520, "SDBSSuit_Cond", "SDBS Suitability With Conductivity", 102)]
        SDBS_SUITABILITY_WITH_CONDUCTIVITY,
        [M500ImportFileInfo(ImportDataType.Validation_History, 1056, "SDBSSuit_TOC", "SDBS Suitability", 101)]
        SDBS_SUITABILITY,
        [M500ImportFileInfo(ImportDataType.Signatures, 464, "Signatures", "", 101)]
        SIGNATURES,
        [M500ImportFileInfo(ImportDataType.Calibration_History, 672, "SP_Cond_Cal", "Sample Conductivity Single Point Calibration", 103)]
        SINGLE_POINT_SAMPLE_CONDUCTIVITY_CALIBRATION,
        [M500ImportFileInfo(ImportDataType.Validation_History, 1680, "Specificity", "Specificity", 100)]
        SPECIFICITY,
        [M500ImportFileInfo(ImportDataType.Calibration_History, 1568, "SP_TOC_Cal", "TOC Single Point Calibration", 101)]
        SINGLE_POINT_TOC_CALIBRATION,
        [M500ImportFileInfo(ImportDataType.Verification_History, 1296, "Sys_Suit_Ver", "System Suitability", 100)]
        SYSTEM_SUITABILITY,
        [M500ImportFileInfo(ImportDataType.Calibration_History, 256, "TC_IC_Cond_Zero", "TC/IC Conductivity Autozero", 103)]
        TC_IC_CONDUCTIVITY_AUTOZERO,
        [M500ImportFileInfo(ImportDataType.Calibration_History, 192, "TOC_Zero", "TOC Autozero", 101)]
        TOC_AUTOZERO,
        [M500ImportFileInfo(ImportDataType.Validation_History, 2960, "TOC_Linearity", "TOC Linearity", 101)]
        TOC_LINEARITY,
        [M500ImportFileInfo(ImportDataType.None, 1504, "User_List", "", 100)]
        USER_LIST,


        /// <summary>
        /// The members after USER_LIST continue the count, so GRAB_DATA_HISTORY is 27 and UNIT_TEST
        /// is 31. Inserting anything above them changes those values.
        /// </summary>
        [M500ImportFileInfo(ImportDataType.Data_History, 2992, "Grab", "", 104)]
        GRAB_DATA_HISTORY,
        [M500ImportFileInfo(ImportDataType.IButton_History, 816, "IButton_History", "", 100)]
        IBUTTON_HISTORY,
        [M500ImportFileInfo(ImportDataType.None, 1056, "systemConstants", "", 101)]
        SYSTEM_CONSTANTS,
        [M500ImportFileInfo(ImportDataType.None, 1056, "systemSettings", "", 101)]
        SYSTEM_SETTINGS,
        [M500ImportFileInfo(ImportDataType.None, 80, "?", "", 0)]
        UNIT_TEST
    }

    /// <summary>
    /// Explicit numbers pin some members, and the rest count up from the member before. TocAutozero
    /// is 3, Specificity 12, SpSampleConductivityCalibration 16, SpTocCalibration 30 and
    /// LowLevelSpTocCalibration 31. The values 1, 10, 14 and 17 to 19 have no member, so casting
    /// them gives an unnamed value.
    /// </summary>
    public enum M500SystemProtocolResultType
    {
        None = 0,
        SampleConductivityVerification = 2,
        TocAutozero,
        TcIcConductivityAutozero,
        SystemSuitability,
        // Kept by the summary code, which leaves them to its generic layout.
        TocRecovery = 6,
        StabilityDrift = 7,
        InitialOrPeriodicResistanceSdbsFilter = 8,
        AccuracyPrecision = 9,
        Robustness = 11,
        Specificity,
        TocLinearity,
        SdbsSuitability = 15,
        SpSampleConductivityCalibration,
        LowLevelAccuracyPrecision = 20,
        CellCalibrationVerification,
        ConductivityLinearity,
        MpConductivityCalibration,
        MpTocCalibration,
        /// <summary>
        /// The explicit 25 equals what counting on from MpTocCalibration at 24 gives, and it keeps
        /// this value fixed even if a member is later inserted above it.
        /// </summary>
        OnlineTocLodLoq = 25,
        ResistanceVerification,
        SampleConductivityAutozero,
        UpwSampleConductivityAutozero,
        SdbsSuitabilityWithConductivity,
        SpTocCalibration,
        LowLevelSpTocCalibration
    }
}
