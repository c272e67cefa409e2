/*
 * Declares six plain enumerations with no logic, so they share no state and need no call order;
 * only M500ModuleID sets any numbers explicitly, and every other member takes its value from its
 * position.
 */
namespace SelvaRa.Objects.Data.Constants.M500
{
    /// <summary>
    /// Values run from 0 in declaration order, NORMAL_VIAL = 0 to RINSE_VIAL = 15, so inserting or
    /// reordering members changes the number behind each later member.
    /// </summary>
    public enum M500SampleType
    {
        NORMAL_VIAL,
        TOC_ZERO_VIAL,
        IC_CAL_RW_VIAL,
        BLANK_VIAL,
        TC_CAL_VIAL,
        COND_CALVER_VIAL,
        NIST_RESISTOR_VIAL,
        LINEARITY_VIAL,
        SUITABILITY_RS_VIAL,
        SUITABILITY_RSS_VIAL,
        TOC_ACCURACY_VIAL,
        SPECIFICITY_VIAL,
        SDBS_VIAL,
        STANDARD_VIAL,
        SAMPLE_WITH_CRITERIA_VIAL,
        RINSE_VIAL
    }

    /// <summary>
    /// Numbering starts at 1, giving DC_MODULE = 2, SC_MODULE = 3 and IC_MODULE = 4, while
    /// NO_MODULE is fixed at 7; 0, 5 and 6 have no name, still cast to this type, and fail
    /// Enum.IsDefined.
    /// </summary>
    public enum M500ModuleID
    {
        SI_MODULE = 1,
        DC_MODULE,
        SC_MODULE,
        IC_MODULE,
        NO_MODULE = 7,
    }

    /// <summary>
    /// Implicit values run from CALIBRATION_VIAL_SET_1 = 0 to M500_TOC_LINEARITY_VIAL_SET_1 = 20.
    /// </summary>
    public enum M500VialSetType
    {
        CALIBRATION_VIAL_SET_1,
        MP_TOC_CALIBRATION_VIAL_SET_2,
        VERIFY_ACCURACY_VIAL_SET,
        SYSTEM_SUITABILITY_VIAL_SET,
        TOC_LINEARITY_VIAL_SET_1,
        CALIBRATION_TOC_ONLY_VIAL_SET_1,
        VERIFY_ACCURACY_TOC_ONLY_VIAL_SET,
        SPECIFICITY_VIAL_SET,
        ROBUSTNESS_VIAL_SET,
        SUPERIOS_RINSE_VIAL_SET,
        SDBS_VIAL_SET,
        SDBS_TOC_ONLY_VIAL_SET,
        TOC_LINEARITY_VIAL_SET_2,
        SP_COND_CALIBRATION_VIAL_SET,
        MP_COND_CALIBRATION_VIAL_SET,
        CELL_CAL_VER_VIAL_SET,
        COND_LINEARITY_VIAL_SET_1,
        COND_LINEARITY_VIAL_SET_2,
        M500_SYSTEM_SUITABILITY_VIAL_SET,
        M500_ROBUSTNESS_VIAL_SET,
        M500_TOC_LINEARITY_VIAL_SET_1,
    }

    /// <summary>
    /// ToString returns these exact mixed-case names, NaCl = 0 to Upw = 4.
    /// </summary>
    public enum M500CondAlgorithm
    {
        NaCl,
        KCl,
        HCl,
        Linear,
        Upw
    }

    public enum M500MethodModeType
    {
        ONLINE,
        ONLINE_TIMED,
        ONLINE_AVERAGED,
        GRAB
    }

    /// <summary>
    /// The 31 members run from ACCESS_LEVEL_FILE = 0 to IBUTTON_HISTORY_FILE = 30.
    /// </summary>
    public enum M500SingleFileType
    {
        ACCESS_LEVEL_FILE,
        ACCURACY_PRECISION_FILE,
        AUDIT_TRAIL_FILE,
        CELL_CAL_VER_FILE,
        COND_LINEARITY_FILE,
        ERROR_FILE,
        LEVEL1_DATA_FILE,
        METHOD_LIST_FILE,
        MP_COND_CAL_FILE,
        MP_TOC_CAL_FILE,
        ONLINE_TOC_LOD_LOQ_FILE,
        RESISTANCE_VER_FILE,
        ONLINE_RESULT_FILE,
        ROBUSTNESS_FILE,
        SAMPLE_COND_VER_FILE,
        SAMPLE_COND_AUTOZERO_FILE,
        SDBS_SUIT_COND_FILE,
        SDBS_SUIT_TOC_FILE,
        SIGNATURES_FILE,
        SP_COND_CAL_FILE,
        SPECIFICITY_FILE,
        SP_TOC_CAL_FILE,
        SYSTEM_SUIT_FILE,
        SYSTEM_CONSTANTS_FILE,
        SYSTEM_SETTINGS_FILE,
        TCIC_COND_AUTOZERO_FILE,
        TOC_AUTOZERO_FILE,
        TOC_LINEARITY,
        USER_LIST_FILE,
        GRAB_RESULT_FILE,
        IBUTTON_HISTORY_FILE
    }
}
