/*
 * Translates M500 enum values into the application's own sample-type, conductivity-algorithm and
 * vial-mode enums, and module IDs into localization key names for error messages. It also decides
 * which import file types count as support files. Each mapping is a plain switch with a fallback
 * for unlisted values, so an unrecognized M500 value gets that fallback instead of causing a
 * failure.
 */
namespace SelvaRa.Objects.Data.Constants.M500
{
    public static class M500EnumMappings
    {
        /// <summary>
        /// Only the system constants, method list, access level list and user list files count as
        /// support files; every other import file type returns false.
        /// </summary>
        public static bool IsSupportFile(this M500ImportFileType type)
        {
            return type == M500ImportFileType.SYSTEM_CONSTANTS
                || type == M500ImportFileType.METHOD_LIST
                || type == M500ImportFileType.ACCESS_LEVEL_LIST
                || type == M500ImportFileType.USER_LIST;
        }

        /// <summary>
        /// The M500 vial type alone does not tell conductivity calibration apart from verification,
        /// so the caller supplies isVerification; it is read only for COND_CALVER_VIAL and ignored
        /// for every other vial type.
        /// </summary>
        public static SampleType ToSampleType(M500SampleType value, bool isVerification = false)
        {
            switch (value)
            {
                case M500SampleType.NORMAL_VIAL:
                    return SampleType.Sample;

                // TOC zero vials have no matching sample type and map to Unknown, the same result
                // that unlisted values get.
                case M500SampleType.TOC_ZERO_VIAL:
                    return SampleType.Unknown;

                case M500SampleType.IC_CAL_RW_VIAL:
                    return SampleType.IC_Calibration;

                case M500SampleType.BLANK_VIAL:
                    return SampleType.Blank;

                case M500SampleType.TC_CAL_VIAL:
                    return SampleType.TOC_Calibration;

                case M500SampleType.COND_CALVER_VIAL:
                    return isVerification ? SampleType.Cond_Verification : SampleType.Cond_Calibration;

                case M500SampleType.NIST_RESISTOR_VIAL:
                    return SampleType.Nist_Resistor;

                case M500SampleType.LINEARITY_VIAL:
                    return SampleType.Linearity;

                case M500SampleType.SUITABILITY_RS_VIAL:
                    return SampleType.Rs;

                case M500SampleType.SUITABILITY_RSS_VIAL:
                    return SampleType.Rss;

                case M500SampleType.TOC_ACCURACY_VIAL:
                    return SampleType.Accuracy;

                case M500SampleType.SPECIFICITY_VIAL:
                    return SampleType.Specificity;

                case M500SampleType.SDBS_VIAL:
                    return SampleType.JP;

                case M500SampleType.STANDARD_VIAL:
                    return SampleType.Standard;

                case M500SampleType.SAMPLE_WITH_CRITERIA_VIAL:
                    return SampleType.Sample_Criteria;

                case M500SampleType.RINSE_VIAL:
                    return SampleType.WFlush;

                // Unlisted M500 sample types become Unknown rather than throwing.
                default:
                    return SampleType.Unknown;
            }
        }

        /// <summary>
        /// Every algorithm other than KCl, HCl, Upw and Linear becomes NaCl, which makes NaCl the
        /// fallback for unrecognized values as well.
        /// </summary>
        public static VialCondAlgorithm ToVialCondAlgorithm(M500CondAlgorithm value)
        {
            switch (value)
            {
                case M500CondAlgorithm.KCl:
                    return VialCondAlgorithm.KCl;

                case M500CondAlgorithm.HCl:
                    return VialCondAlgorithm.HCl;

                case M500CondAlgorithm.Upw:
                    return VialCondAlgorithm.UPW;

                case M500CondAlgorithm.Linear:
                    return VialCondAlgorithm.Linear;

                default:
                    return VialCondAlgorithm.NaCl;
            }
        }

        /// <summary>
        /// Only the two online variants and GRAB have explicit cases; any other mode value maps to
        /// plain Online.
        /// </summary>
        public static VialModeType ToVialModeType(M500MethodModeType value)
        {
            switch (value)
            {
                case M500MethodModeType.ONLINE_AVERAGED:
                    return VialModeType.Averaged;

                case M500MethodModeType.ONLINE_TIMED:
                    return VialModeType.Timed;

                case M500MethodModeType.GRAB:
                    return VialModeType.Grab;

                default:
                    return VialModeType.Online;
            }
        }

        /// <summary>
        /// Returns a resource key name, not localized text, so the caller must look the key up.
        /// SI_MODULE maps to the iOS key, while the other modules map to keys named after their own
        /// letters.
        /// </summary>
        public static string ToModuleLocalizationKey(this M500ModuleID value)
        {
            switch (value)
            {
                case M500ModuleID.SI_MODULE:
                    return "ErrorModule_iOS";

                case M500ModuleID.DC_MODULE:
                    return "ErrorModule_DC";

                case M500ModuleID.SC_MODULE:
                    return "ErrorModule_SC";

                case M500ModuleID.IC_MODULE:
                    return "ErrorModule_IC";

                // NO_MODULE and any unlisted module return null, so callers need a null check
                // before using the key.
                case M500ModuleID.NO_MODULE:
                default:
                    return null;
            }
        }
    }
}
