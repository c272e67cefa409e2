/*
 * Turns integer protocol-summary tags and their raw string values into display text for an import.
 * GetTagIdName maps a tag to a fixed label. ConvertByProtocolResultTag first reads the raw value
 * as "true", "false", "N/A" or an invariant-culture number. It then picks a formatting family by
 * tag. The private helpers pick the number of decimals from the value's size, can swap in a limit
 * of detection, and can switch TOC values from ppb to ppm. Nothing is stored between calls, so the
 * two public methods are independent and can be called in any order.
 */
using System;
using System.Globalization;
using SelvaRa.Objects.Data.Constants.M9;

namespace SelvaRa.Services.Import.Utilities {
    /// <summary>
    /// Holds no fields; every member is static and works only on its arguments, so calls from
    /// several threads share no state.
    /// </summary>
    public static class M9ImportUtilities {
        #region Public Methods

        /// <summary>
        /// Looks up the label for a tag through one switch. Most labels are upper case and follow
        /// the enum name, but several are reworded. Any integer that reaches no case gets
        /// "INVALID_TAG" instead of an exception.
        /// </summary>
        public static string GetTagIdName(int tagId) {
            // The cast does not check that the integer is a defined enum member; out-of-range
            // numbers simply miss every case and fall to default.
            switch ((M9ProtocolSummaryTag)tagId) {
                case M9ProtocolSummaryTag.ACCU_PREC_RSD:
                    return "ACCURACY/PRECISION RSD";

                case M9ProtocolSummaryTag.ACCU_PREC_PERCENT_DIFF:
                    return "ACCURACY/PRECISION PERCENT DIFF";

                case M9ProtocolSummaryTag.ACCURACY_RESULT:
                    return "ACCURACY RESULT";

                case M9ProtocolSummaryTag.PRECISION_RESULT:
                    return "PRECISION RESULT";

                case M9ProtocolSummaryTag.TURBO_ACCU_PREC_RSD:
                    return "TURBO ACCURACY/PRECISION RSD";

                case M9ProtocolSummaryTag.TURBO_ACCU_PREC_PERCENT_DIFF:
                    return "TURBO ACCURACY/PRECISION PERCENT DIFF";

                case M9ProtocolSummaryTag.TURBO_ACCURACY_RESULT:
                    return "TURBO ACCURACY RESULT";

                case M9ProtocolSummaryTag.TURBO_PRECISION_RESULT:
                    return "TURBO PRECISION RESULT";

                case M9ProtocolSummaryTag.ICR_VALIDATION_PERCENT_DIFF:
                    return "ICR VALIDATION PERCENT DIFF";

                case M9ProtocolSummaryTag.ICR_VALIDATION_RESULT:
                    return "ICR VALIDATION RESULT";

                // The three JP_BLANK tags, and their turbo twins further down, are labelled "SDBS
                // SUITABILITY" rather than after their enum names.
                case M9ProtocolSummaryTag.JP_BLANK_CORRECTED_SDBS:
                    return "SDBS SUITABILITY BLANK CORRECTED SDBS";

                case M9ProtocolSummaryTag.JP_BLANK_TOC_RESULT:
                    return "SDBS SUITABILITY BLANK TOC RESULT";

                case M9ProtocolSummaryTag.JP_BLANK_CORRECTED_SDBS_RESULT:
                    return "SDBS SUITABILITY BLANK CORRECTED SDBS RESULT";

                case M9ProtocolSummaryTag.TURBO_JP_BLANK_CORRECTED_SDBS:
                    return "TURBO SDBS SUITABILITY BLANK CORRECTED SDBS";

                case M9ProtocolSummaryTag.TURBO_JP_BLANK_TOC_RESULT:
                    return "TURBO SDBS SUITABILITY BLANK TOC RESULT";

                case M9ProtocolSummaryTag.TURBO_JP_BLANK_CORRECTED_SDBS_RESULT:
                    return "TURBO SDBS SUITABILITY BLANK CORRECTED SDBS RESULT";

                // Two different tags share this label, so a label alone cannot tell the
                // sample-conductivity linearity R squared from the general one.
                case M9ProtocolSummaryTag.LINEARITY_R_SQUARED:
                case M9ProtocolSummaryTag.SAMPLE_COND_LINEARITY_R_SQUARED:
                    return "LINEARITY R SQUARED";

                case M9ProtocolSummaryTag.LINEARITY_Y_INTERCEPT:
                    return "LINEARITY Y INTERCEPT";

                case M9ProtocolSummaryTag.LINEARITY_Y_SLOPE:
                    // This label and the next two are mixed case, unlike the rest; code that
                    // compares labels has to match them exactly as written here.
                    return "Linearity Y Slope";

                case M9ProtocolSummaryTag.LINEARITY_RSS:
                    return "Linearity Residual Sum of Squares";

                case M9ProtocolSummaryTag.LINEARITY_CORRELATION_COEFFICIENT:
                    return "Linearity Correlation Coefficient";

                case M9ProtocolSummaryTag.LINEARITY_RESULT:
                    return "LINEARITY RESULT";

                case M9ProtocolSummaryTag.LINEARITY_LOD:
                    return "LINEARITY LOD";

                case M9ProtocolSummaryTag.LINEARITY_LOQ:
                    return "LINEARITY LOQ";

                case M9ProtocolSummaryTag.TURBO_LINEARITY_R_SQUARED:
                    return "TURBO LINEARITY R SQUARED";

                case M9ProtocolSummaryTag.TURBO_LINEARITY_Y_INTERCEPT:
                    return "TURBO LINEARITY Y INTERCEPT";

                case M9ProtocolSummaryTag.TURBO_LINEARITY_RESULT:
                    return "TURBO LINEARITY RESULT";

                case M9ProtocolSummaryTag.TURBO_LINEARITY_LOD:
                    return "TURBO LINEARITY LOD";

                case M9ProtocolSummaryTag.TURBO_LINEARITY_LOQ:
                    return "TURBO LINEARITY LOQ";

                case M9ProtocolSummaryTag.ROBUSTNESS_RELATIVE_RECOVERY:
                    return "ROBUSTNESS RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.ROBUSTNESS_RESULT:
                    return "ROBUSTNESS RESULT";

                case M9ProtocolSummaryTag.TURBO_ROBUSTNESS_RELATIVE_RECOVERY:
                    return "TURBO ROBUSTNESS RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.TURBO_ROBUSTNESS_RESULT:
                    return "TURBO ROBUSTNESS RESULT";

                // The *_APPLIED and *_PASSED calibration tags gain the word "CAL" in their labels.
                case M9ProtocolSummaryTag.SINGLE_POINT_APPLIED:
                    return "SINGLE POINT CAL APPLIED";

                case M9ProtocolSummaryTag.SPECIFICITY_METHANOL_RELATIVE_RECOVERY:
                    return "SPECIFICITY METHANOL RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.SPECIFICITY_METHANOL_RESULT:
                    return "SPECIFICITY METHANOL RESULT";

                case M9ProtocolSummaryTag.SPECIFICITY_NICOTINAMIDE_RELATIVE_RECOVERY:
                    return "SPECIFICITY NICOTINAMIDE RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.SPECIFICITY_NICOTINAMIDE_RESULT:
                    return "SPECIFICITY NICOTINAMIDE RESULT";

                case M9ProtocolSummaryTag.SPECIFICITY_KHP_RELATIVE_RECOVERY:
                    return "SPECIFICITY KHP RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.SPECIFICITY_KHP_RESULT:
                    return "SPECIFICITY KHP RESULT";

                case M9ProtocolSummaryTag.TURBO_SPECIFICITY_METHANOL_RELATIVE_RECOVERY:
                    return "TURBO SPECIFICITY METHANOL RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.TURBO_SPECIFICITY_METHANOL_RESULT:
                    return "TURBO SPECIFICITY METHANOL RESULT";

                case M9ProtocolSummaryTag.TURBO_SPECIFICITY_NICOTINAMIDE_RELATIVE_RECOVERY:
                    return "TURBO SPECIFICITY NICOTINAMIDE RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.TURBO_SPECIFICITY_NICOTINAMIDE_RESULT:
                    return "TURBO SPECIFICITY NICOTINAMIDE RESULT";

                case M9ProtocolSummaryTag.TURBO_SPECIFICITY_KHP_RELATIVE_RECOVERY:
                    return "TURBO SPECIFICITY KHP RELATIVE RECOVERY";

                case M9ProtocolSummaryTag.TURBO_SPECIFICITY_KHP_RESULT:
                    return "TURBO SPECIFICITY KHP RESULT";

                case M9ProtocolSummaryTag.SYSTEM_SUIT_RESPONSE_EFFICIENCY:
                    return "SYSTEM SUITABILITY RESPONSE EFFICIENCY";

                case M9ProtocolSummaryTag.SYSTEM_SUIT_RESULT:
                    return "SYSTEM SUITABILITY RESULT";

                case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_RESPONSE_EFFICIENCY:
                    return "TURBO SYSTEM SUITABILITY RESPONSE EFFICIENCY";

                case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_RESULT:
                    return "TURBO SYSTEM SUITABILITY RESULT";

                case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_PASS:
                    return "TC/IC CELL COND AUTOZERO PASSED";

                case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_TC_CHANGED:
                    return "TC/IC CELL COND AUTOZERO TC CHANGED";

                case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_TC_NEW_OFFSET:
                    return "TC/IC CELL COND AUTOZERO TC NEW OFFSET";

                case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_TC_OLD_OFFSET:
                    return "TC/IC CELL COND AUTOZERO TC OLD OFFSET";

                case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_IC_CHANGED:
                    return "TC/IC CELL COND AUTOZERO IC CHANGED";

                case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_IC_NEW_OFFSET:
                    return "TC/IC CELL COND AUTOZERO IC NEW OFFSET";

                case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_IC_OLD_OFFSET:
                    return "TC/IC CELL COND AUTOZERO IC OLD OFFSET";

                case M9ProtocolSummaryTag.TOC_AUTOZERO_CHANGED:
                    return "TOC AUTOZERO CHANGED";

                case M9ProtocolSummaryTag.TOC_AUTOZERO_UNCHANGED:
                    return "TOC AUTOZERO UNCHANGED";

                case M9ProtocolSummaryTag.TOC_AUTOZERO_UNSTABLE:
                    return "TOC AUTOZERO UNSTABLE";

                case M9ProtocolSummaryTag.TOC_REMOVAL_PERCENT_DIFF:
                    return "TOC REMOVAL PERCENT DIFF";

                case M9ProtocolSummaryTag.SYSTEM_SUIT_ACCEPTED:
                    return "SYSTEM SUITABILITY ACCEPTED";

                case M9ProtocolSummaryTag.SYSTEM_SUIT_BLANK_RESULT:
                    return "SYSTEM SUITABILITY BLANK RESULT";

                case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_ACCEPTED:
                    return "TURBO SYSTEM SUITABILITY ACCEPTED";

                case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_BLANK_RESULT:
                    return "TURBO SYSTEM SUITABILITY BLANK RESULT";

                case M9ProtocolSummaryTag.TURBO_SINGLE_POINT_APPLIED:
                    return "TURBO SINGLE POINT CAL APPLIED";

                case M9ProtocolSummaryTag.TURBO_TOC_AUTOZERO_CHANGED:
                    return "TURBO TOC AUTOZERO CHANGED";

                case M9ProtocolSummaryTag.TURBO_TOC_AUTOZERO_UNCHANGED:
                    return "TURBO TOC AUTOZERO UNCHANGED";

                case M9ProtocolSummaryTag.TURBO_TOC_AUTOZERO_UNSTABLE:
                    return "TURBO TOC AUTOZERO UNSTABLE";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_APPLIED:
                    return "SAMPLE CELL COND APPLIED";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_MEASURED:
                    return "SAMPLE CELL COND MEASURED";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_ADJUSTED:
                    return "SAMPLE CELL COND ADJUSTED";

                case M9ProtocolSummaryTag.SINGLE_VER_TOC_PERCENT_DIFF:
                    return "SINGLE VER TOC PERCENT DIFF";

                case M9ProtocolSummaryTag.SINGLE_VER_IC_PERCENT_DIFF:
                    return "SINGLE VER IC PERCENT DIFF";

                case M9ProtocolSummaryTag.SINGLE_VER_TOC_PASSED:
                    return "SINGLE VER TOC PASSED";

                case M9ProtocolSummaryTag.SINGLE_VER_IC_PASSED:
                    return "SINGLE VER IC PASSED";

                case M9ProtocolSummaryTag.TURBO_SINGLE_VER_TOC_PERCENT_DIFF:
                    return "TURBO SINGLE VER TOC PERCENT DIFF";

                case M9ProtocolSummaryTag.TURBO_SINGLE_VER_IC_PERCENT_DIFF:
                    return "TURBO SINGLE VER IC PERCENT DIFF";

                case M9ProtocolSummaryTag.TURBO_SINGLE_VER_TOC_PASSED:
                    return "TURBO SINGLE VER TOC PASSED";

                case M9ProtocolSummaryTag.TURBO_SINGLE_VER_IC_PASSED:
                    return "TURBO SINGLE VER IC PASSED";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_PERCENT_DIFF:
                    return "SAMPLE CELL COND VER PERCENT DIFF";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_PASSED:
                    return "SAMPLE CELL COND VER PASSED";

                case M9ProtocolSummaryTag.AUTOREAGENT_VER_10_OXID_RATE:
                    return "AUTOREAGENT VER 10 OXID RATE";

                case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_OXID_RATE:
                    return "AUTOREAGENT VER 25 OXID RATE";

                case M9ProtocolSummaryTag.AUTOREAGENT_VER_10_PASSED:
                    return "AUTOREAGENT VER 10 PASSED";

                case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_PASSED:
                    return "AUTOREAGENT VER 25 PASSED";

                case M9ProtocolSummaryTag.AUTOREAGENT_VER_10_TOC_PERCENT_DIFF:
                    return "AUTOREAGENT VER 10 TOC PERCENT DIFF";

                case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_TOC_PERCENT_DIFF:
                    return "AUTOREAGENT VER 25 TOC PERCENT DIFF";

                case M9ProtocolSummaryTag.MULTI_POINT_APPLIED:
                    return "MULTI POINT CAL APPLIED";

                case M9ProtocolSummaryTag.STERILE_WATER_SUIT_RESPONSE_EFFICIENCY:
                    return "STERILE WATER SUITABILITY RESPONSE EFFICIENCY";

                case M9ProtocolSummaryTag.STERILE_WATER_SUIT_RESULT:
                    return "STERILE WATER SUITABILITY RESULT";

                case M9ProtocolSummaryTag.STERILE_WATER_SUIT_ACCEPTED:
                    return "STERILE WATER SUITABILITY ACCEPTED";

                case M9ProtocolSummaryTag.STERILE_WATER_SUIT_BLANK_RESULT:
                    return "STERILE WATER SUITABILITY BLANK RESULT";

                case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_RESPONSE_EFFICIENCY:
                    return "TURBO STERILE WATER SUITABILITY RESPONSE EFFICIENCY";

                case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_RESULT:
                    return "TURBO STERILE WATER SUITABILITY RESULT";

                case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_ACCEPTED:
                    return "TURBO STERILE WATER SUITABILITY ACCEPTED";

                case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_BLANK_RESULT:
                    return "TURBO STERILE WATER SUITABILITY BLANK RESULT";

                case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_PASS:
                    return "TURBO TC/IC CELL COND AUTOZERO PASSED";

                case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_TC_CHANGED:
                    return "TURBO TC/IC CELL COND AUTOZERO TC CHANGED";

                case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_TC_NEW_OFFSET:
                    return "TURBO TC/IC CELL COND AUTOZERO TC NEW OFFSET";

                case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_TC_OLD_OFFSET:
                    return "TURBO TC/IC CELL COND AUTOZERO TC OLD OFFSET";

                case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_IC_CHANGED:
                    return "TURBO TC/IC CELL COND AUTOZERO IC CHANGED";

                case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_IC_NEW_OFFSET:
                    return "TURBO TC/IC CELL COND AUTOZERO IC NEW OFFSET";

                case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_IC_OLD_OFFSET:
                    return "TURBO TC/IC CELL COND AUTOZERO IC OLD OFFSET";

                case M9ProtocolSummaryTag.SINGLE_POINT_PASSED:
                    return "SINGLE POINT CAL PASSED";

                case M9ProtocolSummaryTag.TURBO_SINGLE_POINT_PASSED:
                    return "TURBO SINGLE POINT CAL PASSED";

                case M9ProtocolSummaryTag.MULTI_POINT_PASSED:
                    return "MULTI POINT CAL PASSED";

                // The R_SQUARED_PASSED tags are labelled "RESULT", while the plain R_SQUARED tags
                // below get no suffix.
                case M9ProtocolSummaryTag.MULTI_POINT_R_SQUARED_PASSED:
                    return "MULTI POINT R-SQUARED RESULT";

                case M9ProtocolSummaryTag.TURBO_MULTI_POINT_R_SQUARED_PASSED:
                    return "TURBO MULTI POINT R-SQUARED RESULT";

                case M9ProtocolSummaryTag.MULTI_POINT_R_SQUARED:
                    return "MULTI POINT R-SQUARED";

                case M9ProtocolSummaryTag.TURBO_MULTI_POINT_R_SQUARED:
                    return "TURBO MULTI POINT R-SQUARED";

                case M9ProtocolSummaryTag.NEW_ACID_TOC_OFFSET_SLOPE:
                    return "NEW ACID TOC OFFSET SLOPE";

                case M9ProtocolSummaryTag.OLD_ACID_TOC_OFFSET_SLOPE:
                    return "OLD ACID TOC OFFSET SLOPE";

                case M9ProtocolSummaryTag.ACID_TOC_OFFSET_R_SQUARED:
                    return "ACID TOC OFFSET R-SQUARED";

                case M9ProtocolSummaryTag.ACID_TOC_OFFSET_RESULT:
                    return "ACID TOC OFFSET RESULT";

                // The APPLIED tag drops the word and is labelled just "ACID TOC OFFSET".
                case M9ProtocolSummaryTag.ACID_TOC_OFFSET_APPLIED:
                    return "ACID TOC OFFSET";

                // Offset tags for the sample cell conductivity are labelled as "CONSTANT" values.
                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_NEW_OFFSET:
                    return "SAMPLE CELL COND NEW CONSTANT";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_OLD_OFFSET:
                    return "SAMPLE CELL COND OLD CONSTANT";

                case M9ProtocolSummaryTag.SYSTEM_SUIT_RESPONSE_LIMIT:
                    return "SYSTEM SUITABILITY RESPONSE LIMIT";

                case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_RESPONSE_LIMIT:
                    return "TURBO SYSTEM SUITABILITY RESPONSE LIMIT";

                case M9ProtocolSummaryTag.STERILE_WATER_SUIT_RESPONSE_LIMIT:
                    return "STERILE WATER SUITABILITY RESPONSE LIMIT";

                case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_RESPONSE_LIMIT:
                    return "TURBO STERILE WATER SUITABILITY RESPONSE LIMIT";

                case M9ProtocolSummaryTag.SINGLE_VER_TOC_RSD:
                    return "SINGLE VER TOC RSD";

                case M9ProtocolSummaryTag.SINGLE_VER_IC_RSD:
                    return "SINGLE VER IC RSD";

                case M9ProtocolSummaryTag.TURBO_SINGLE_VER_TOC_RSD:
                    return "TURBO SINGLE VER TOC RSD";

                case M9ProtocolSummaryTag.TURBO_SINGLE_VER_IC_RSD:
                    return "TURBO SINGLE VER IC RSD";

                case M9ProtocolSummaryTag.JP_BLANK_TOC:
                    return "SDBS SUITABILITY BLANK TOC";

                case M9ProtocolSummaryTag.TURBO_JP_BLANK_TOC:
                    return "TURBO SDBS SUITABILITY BLANK TOC";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_TEMP_COND_RSD:
                    return "SAMPLE CELL COND VER TEMP COND RSD";

                case M9ProtocolSummaryTag.SAMPLE_CELL_VER_MAX_COND:
                    return "SAMPLE CELL COND VER MAX COND";

                case M9ProtocolSummaryTag.SAMPLE_CELL_VER_MIN_COND:
                    return "SAMPLE CELL COND VER MIN COND";

                // ALLOWED_PERCENT_DIFF is shortened to "MAX PCT DIFF" in the label.
                case M9ProtocolSummaryTag.SAMPLE_CELL_VER_ALLOWED_PERCENT_DIFF:
                    return "SAMPLE CELL COND VER MAX PCT DIFF";

                case M9ProtocolSummaryTag.SAMPLE_COND_AUTOZERO_PASS:
                    return "SAMPLE COND AUTOZERO PASSED";

                case M9ProtocolSummaryTag.SAMPLE_COND_AUTOZERO_NEW_OFFSET:
                    return "SAMPLE COND AUTOZERO NEW OFFSET";

                case M9ProtocolSummaryTag.SAMPLE_COND_AUTOZERO_OLD_OFFSET:
                    return "SAMPLE COND AUTOZERO OLD OFFSET";

                case M9ProtocolSummaryTag.TURBO_MULTI_POINT_PASSED:
                    return "TURBO MULTI POINT CAL PASSED";

                case M9ProtocolSummaryTag.TURBO_MULTI_POINT_APPLIED:
                    return "TURBO MULTI POINT CAL APPLIED";

                // These SAMPLE_CELL_COND_VER tags are labelled "RESISTANCE VER", and METER_ERROR
                // becomes "MEASURE ERROR".
                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_CELL_SLOPE:
                    return "RESISTANCE VER CELL SLOPE";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_THEORETICAL_RESPONSE:
                    return "RESISTANCE VER THEORETICAL RESPONSE";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_MEASURED_RESPONSE:
                    return "RESISTANCE VER MEASURED RESPONSE";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_METER_ERROR:
                    return "RESISTANCE VER MEASURE ERROR";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_METER_ERROR_RESULT:
                    return "RESISTANCE VER MEASURE ERROR RESULT";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_USP_PASS:
                    return "SAMPLE CELL COND VER USP PASS";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_EP_PASS:
                    return "SAMPLE CELL COND VER EP PASS";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_CP_PASS:
                    return "SAMPLE CELL COND VER CP PASS";

                case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_IP_PASS:
                    return "SAMPLE CELL COND VER IP PASS";

                // The registration-number tag is labelled as a "PERFORMED BY" line, not as a
                // number.
                case M9ProtocolSummaryTag.CERTIFIED_FSE_REG_NUMBER:
                    return "PERFORMED BY CERTIFIED FSE";

                case M9ProtocolSummaryTag.CERTIFIED_FSE_LICENSE_KEY:
                    return "CERTIFIED FSE LICENSE KEY";

                case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_PASSED:
                    return "CUSTOM MULTI POINT CAL PASSED";

                case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_APPLIED:
                    return "CUSTOM MULTI POINT CAL APPLIED";

                case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_R_SQUARED:
                    return "CUSTOM MULTI POINT R-SQUARED";

                case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_R_SQUARED_PASSED:
                    return "CUSTOM MULTI POINT R-SQUARED RESULT";

                case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_RSD:
                    return "SAMPLE CELL CALIBRATION RSD";

                case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_RSD_PASSED:
                    return "SAMPLE CELL CALIBRATION RSD RESULT";

                case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_DIFF:
                    return "SAMPLE CELL CALIBRATION DIFF";

                case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_DIFF_PASSED:
                    return "SAMPLE CELL CALIBRATION DIFF RESULT";

                // The empty-result tag has its own label.
                case M9ProtocolSummaryTag.NO_PROTOCOL_RESULT_TAG:
                    return "NO PROTOCOL RESULT TAG";

                // Covers integers outside the enum and any enum member without a case above.
                default:
                    return "INVALID_TAG";
            }
        }

        /// <summary>
        /// Returns the display string for one raw result value. Parsing sets boolValue or
        /// doubleValue, and the tag then picks one formatter. lod below zero, including the default
        /// -1, means no detection limit. addUnit only affects the families that append a unit.
        /// Whenever no branch applies, the input is returned untouched, which for a null input
        /// means null.
        /// </summary>
        public static string ConvertByProtocolResultTag(string value, int intTag, double lod = -1, bool addUnit = false) {
            var tag = (M9ProtocolSummaryTag)intTag;
            // Defaults matter. Anything other than the exact text "true" leaves boolValue false,
            // so a pass/fail tag given "1" reports "Failed".
            var boolValue = false;
            // Stays 0 for "true" and "false", so a numeric tag given a boolean string formats
            // zero: a percent tag given "true" returns "0.00".
            double doubleValue = 0;
            // Starts true so that "true" and "false", which never reach TryParse, still enter the
            // tag switch below.
            var value_is_double = true;

            if (!string.IsNullOrEmpty(value)) {
                // The comparison is exact and case-sensitive. "True" goes to TryParse, fails, and
                // is returned unchanged.
                if (value == "true") {
                    boolValue = true;
                }
                else if (value == "false") {
                    boolValue = false;
                }
                else if (value == "N/A") {
                    return value;
                }
                else {
                    // Parsing uses the invariant culture, so a dot is the decimal separator
                    // whatever machine runs the import.
                    value_is_double = double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue);
                }
            }
            else {
                // A null or empty value skips the switch entirely and is returned as given.
                value_is_double = false;
            }

            // The switch is reached only for parseable numbers and the two boolean strings; any
            // other text is returned as is.
            if (value_is_double) {
                switch (tag) {
                    // The empty-result tag breaks out of the switch and so returns the raw text,
                    // even when it is numeric.
                    case M9ProtocolSummaryTag.NO_PROTOCOL_RESULT_TAG:
                        // keep string - do nothing
                        break;
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_10_OXID_RATE:
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_OXID_RATE:
                        // Flow rates use one decimal, so 12.345 gives "12.3", or "12.3 uL/min"
                        // with addUnit.
                        var consFlow = convertFlowRateToString(doubleValue);
                        return addUnit ? string.Format("{0} uL/min", consFlow) : consFlow;

                    // RSD values shown as absolute percent
                    case M9ProtocolSummaryTag.ACCU_PREC_RSD:
                    case M9ProtocolSummaryTag.SINGLE_VER_TOC_RSD:
                    case M9ProtocolSummaryTag.SINGLE_VER_IC_RSD:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_VER_TOC_RSD:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_VER_IC_RSD:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_TEMP_COND_RSD:
                    case M9ProtocolSummaryTag.TURBO_ACCU_PREC_RSD:
                        // The sign is dropped before formatting, so an RSD of -3.456 is shown as
                        // "3.46"; the percent helper then picks the decimals.
                        var strRsd = convertPercentToString(Math.Abs(doubleValue));
                        return addUnit ? string.Format("{0} %", strRsd) : strRsd;

                    // 2 Digits to 1 digit
                    case M9ProtocolSummaryTag.ACCU_PREC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.ICR_VALIDATION_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.ROBUSTNESS_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.SPECIFICITY_METHANOL_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.SPECIFICITY_NICOTINAMIDE_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.SPECIFICITY_KHP_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.SYSTEM_SUIT_RESPONSE_EFFICIENCY:
                    case M9ProtocolSummaryTag.TOC_REMOVAL_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.SINGLE_VER_TOC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.SINGLE_VER_IC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_VER_TOC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_VER_IC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.STERILE_WATER_SUIT_RESPONSE_EFFICIENCY:
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_IC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_10_TOC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_TOC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_RSD:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_DIFF:
                    case M9ProtocolSummaryTag.TURBO_ACCU_PREC_PERCENT_DIFF:
                    case M9ProtocolSummaryTag.TURBO_ROBUSTNESS_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.TURBO_SPECIFICITY_METHANOL_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.TURBO_SPECIFICITY_NICOTINAMIDE_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.TURBO_SPECIFICITY_KHP_RELATIVE_RECOVERY:
                    case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_RESPONSE_EFFICIENCY:
                    case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_RESPONSE_EFFICIENCY:
                        // Here the sign is kept. Examples: -0.004 gives "0.00", 5.678 gives
                        // "5.68", 45.67 gives "45.7", and 123.4 gives "123".
                        var strPercent = convertPercentToString(doubleValue);
                        return addUnit ? string.Format("{0} %", strPercent) : strPercent;

                    // weird outputs
                    case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_TC_NEW_OFFSET:
                    case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_TC_OLD_OFFSET:
                    case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_IC_NEW_OFFSET:
                    case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_IC_OLD_OFFSET:
                    case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_TC_NEW_OFFSET:
                    case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_TC_OLD_OFFSET:
                    case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_IC_NEW_OFFSET:
                    case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_IC_OLD_OFFSET:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_NEW_OFFSET:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_OLD_OFFSET:
                        // return as double string with 5 precision
                        return convertDoubleToString(doubleValue, 5);

                    // LOD TOC unit conversion
                    case M9ProtocolSummaryTag.JP_BLANK_CORRECTED_SDBS:
                    case M9ProtocolSummaryTag.SYSTEM_SUIT_RESPONSE_LIMIT:
                    case M9ProtocolSummaryTag.STERILE_WATER_SUIT_RESPONSE_LIMIT:
                    case M9ProtocolSummaryTag.JP_BLANK_TOC:
                    case M9ProtocolSummaryTag.TURBO_JP_BLANK_CORRECTED_SDBS:
                    case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_RESPONSE_LIMIT:
                    case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_RESPONSE_LIMIT:
                    case M9ProtocolSummaryTag.TURBO_JP_BLANK_TOC:
                        // With lod 0.5, a value of 0.3 becomes "<0.50", while 0.7 stays "0.70".
                        // Values from 999.5 upward are scaled to ppm by the helper.
                        var ppbLODStr = convertPpbToLodString(doubleValue, lod);
                        // The unit follows the number shown: lod when it is substituted, else
                        // the measured value.
                        var lodUnit = getLODTocUnit(doubleValue, lod);
                        // With addUnit the result reads, for example, "<0.50 ppb" or "1.23 ppm"
                        // for a value of 1234.
                        return addUnit ? string.Format("{0} {1}", ppbLODStr, lodUnit) : ppbLODStr;

                    // conductivity conversion
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_MEASURED:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_ADJUSTED:
                    case M9ProtocolSummaryTag.SAMPLE_COND_AUTOZERO_NEW_OFFSET:
                    case M9ProtocolSummaryTag.SAMPLE_COND_AUTOZERO_OLD_OFFSET:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_THEORETICAL_RESPONSE:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_MEASURED_RESPONSE:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_METER_ERROR:
                        // Conductivity keeps the same unit at every size and only changes the
                        // number of decimals: 1.23456 gives "1.235", 45.678 gives "45.68".
                        var condStr = convertCondToString(doubleValue);
                        return addUnit ? string.Format("{0} uS/cm", condStr) : condStr;

                    // const 2 digit conversion
                    case M9ProtocolSummaryTag.LINEARITY_Y_INTERCEPT:
                    case M9ProtocolSummaryTag.TURBO_LINEARITY_Y_INTERCEPT:
                        // Uses the two-decimal default, with no unit even when addUnit is set.
                        return convertDoubleToString(doubleValue);

                    // LOD and LOQ  to string
                    case M9ProtocolSummaryTag.LINEARITY_R_SQUARED:
                    case M9ProtocolSummaryTag.LINEARITY_LOD:
                    case M9ProtocolSummaryTag.LINEARITY_LOQ:
                    case M9ProtocolSummaryTag.MULTI_POINT_R_SQUARED:
                    case M9ProtocolSummaryTag.TURBO_MULTI_POINT_R_SQUARED:
                    case M9ProtocolSummaryTag.ACID_TOC_OFFSET_R_SQUARED:
                    case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_R_SQUARED:
                    case M9ProtocolSummaryTag.TURBO_LINEARITY_R_SQUARED:
                    case M9ProtocolSummaryTag.TURBO_LINEARITY_LOD:
                    case M9ProtocolSummaryTag.TURBO_LINEARITY_LOQ:
                    case M9ProtocolSummaryTag.LINEARITY_Y_SLOPE:
                    case M9ProtocolSummaryTag.LINEARITY_RSS:
                    case M9ProtocolSummaryTag.LINEARITY_CORRELATION_COEFFICIENT:
                        // return as double string with 3 precision
                        return convertDoubleToString(doubleValue, 3);

                    // 4 position double conversion
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_CELL_SLOPE:
                    case M9ProtocolSummaryTag.SAMPLE_COND_LINEARITY_R_SQUARED:
                        // return as double string with 4 precision
                        return convertDoubleToString(doubleValue, 4);

                    // offset slope conversion
                    case M9ProtocolSummaryTag.NEW_ACID_TOC_OFFSET_SLOPE:
                    case M9ProtocolSummaryTag.OLD_ACID_TOC_OFFSET_SLOPE:
                        // Four decimals. addUnit appends the compound unit, for example "0.0123
                        // ppb/uL/min".
                        var oxStr = convertDoubleToString(doubleValue, 4);
                        return addUnit ? string.Format("{0} ppb/uL/min", oxStr) : oxStr;

                    // Passed - Failure Fields
                    case M9ProtocolSummaryTag.ACCURACY_RESULT:
                    case M9ProtocolSummaryTag.PRECISION_RESULT:
                    case M9ProtocolSummaryTag.ICR_VALIDATION_RESULT:
                    case M9ProtocolSummaryTag.JP_BLANK_CORRECTED_SDBS_RESULT:
                    case M9ProtocolSummaryTag.JP_BLANK_TOC_RESULT:
                    case M9ProtocolSummaryTag.LINEARITY_RESULT:
                    case M9ProtocolSummaryTag.ROBUSTNESS_RESULT:
                    case M9ProtocolSummaryTag.SPECIFICITY_METHANOL_RESULT:
                    case M9ProtocolSummaryTag.SPECIFICITY_NICOTINAMIDE_RESULT:
                    case M9ProtocolSummaryTag.SPECIFICITY_KHP_RESULT:
                    case M9ProtocolSummaryTag.SYSTEM_SUIT_RESULT:
                    case M9ProtocolSummaryTag.SYSTEM_SUIT_BLANK_RESULT:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_PASSED:
                    case M9ProtocolSummaryTag.SINGLE_VER_TOC_PASSED:
                    case M9ProtocolSummaryTag.SINGLE_VER_IC_PASSED:
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_10_PASSED:
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_PASSED:
                    case M9ProtocolSummaryTag.STERILE_WATER_SUIT_RESULT:
                    case M9ProtocolSummaryTag.STERILE_WATER_SUIT_BLANK_RESULT:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_METER_ERROR_RESULT:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_USP_PASS:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_EP_PASS:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_CP_PASS:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_VER_IP_PASS:
                    case M9ProtocolSummaryTag.ACID_TOC_OFFSET_RESULT:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_RSD_PASSED:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_CAL_DIFF_PASSED:
                    case M9ProtocolSummaryTag.TURBO_ACCURACY_RESULT:
                    case M9ProtocolSummaryTag.TURBO_PRECISION_RESULT:
                    case M9ProtocolSummaryTag.TURBO_JP_BLANK_TOC_RESULT:
                    case M9ProtocolSummaryTag.TURBO_JP_BLANK_CORRECTED_SDBS_RESULT:
                    case M9ProtocolSummaryTag.TURBO_LINEARITY_RESULT:
                    case M9ProtocolSummaryTag.TURBO_ROBUSTNESS_RESULT:
                    case M9ProtocolSummaryTag.TURBO_SPECIFICITY_METHANOL_RESULT:
                    case M9ProtocolSummaryTag.TURBO_SPECIFICITY_NICOTINAMIDE_RESULT:
                    case M9ProtocolSummaryTag.TURBO_SPECIFICITY_KHP_RESULT:
                    case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_RESULT:
                    case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_BLANK_RESULT:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_VER_TOC_PASSED:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_VER_IC_PASSED:
                    case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_RESULT:
                    case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_BLANK_RESULT:
                    case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_PASS:
                    case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_PASS:
                    case M9ProtocolSummaryTag.SINGLE_POINT_PASSED:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_POINT_PASSED:
                    case M9ProtocolSummaryTag.MULTI_POINT_PASSED:
                    case M9ProtocolSummaryTag.SAMPLE_COND_AUTOZERO_PASS:
                    case M9ProtocolSummaryTag.TURBO_MULTI_POINT_PASSED:
                    case M9ProtocolSummaryTag.AUTOREAGENT_VER_25_IC_PASSED:
                    case M9ProtocolSummaryTag.MULTI_POINT_R_SQUARED_PASSED:
                    case M9ProtocolSummaryTag.TURBO_MULTI_POINT_R_SQUARED_PASSED:
                    case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_PASSED:
                    case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_R_SQUARED_PASSED:
                        // Only the exact string "true" yields "Passed". "false" and every number,
                        // including "1", yield "Failed".
                        return string.Format("{0}", boolValue ? "Passed" : "Failed");

                    // Rejected - Applied Fields
                    case M9ProtocolSummaryTag.SINGLE_POINT_APPLIED:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_COND_APPLIED:
                    case M9ProtocolSummaryTag.MULTI_POINT_APPLIED:
                    case M9ProtocolSummaryTag.ACID_TOC_OFFSET_APPLIED:
                    case M9ProtocolSummaryTag.CUSTOM_MULTI_POINT_APPLIED:
                    case M9ProtocolSummaryTag.TURBO_MULTI_POINT_APPLIED:
                    case M9ProtocolSummaryTag.TURBO_SINGLE_POINT_APPLIED:
                        // Same reading as above: "true" gives "Applied", and any other value that
                        // got this far gives "Rejected".
                        return string.Format("{0}", boolValue ? "Applied" : "Rejected");

                    // Accepted - Rejected Fields
                    case M9ProtocolSummaryTag.SYSTEM_SUIT_ACCEPTED:
                    case M9ProtocolSummaryTag.STERILE_WATER_SUIT_ACCEPTED:
                    case M9ProtocolSummaryTag.TURBO_SYSTEM_SUIT_ACCEPTED:
                    case M9ProtocolSummaryTag.TURBO_STERILE_WATER_SUIT_ACCEPTED:
                        // "true" gives "Accepted"; "false" or any number gives "Rejected".
                        return string.Format("{0}", boolValue ? "Accepted" : "Rejected");

                    // Changed Fields
                    case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_TC_CHANGED:
                    case M9ProtocolSummaryTag.TOC_AUTOZERO_CHANGED:
                    case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_TC_CHANGED:
                    case M9ProtocolSummaryTag.TC_IC_CELL_COND_AUTOZERO_IC_CHANGED:
                    case M9ProtocolSummaryTag.TURBO_TC_IC_CELL_COND_AUTOZERO_IC_CHANGED:
                    case M9ProtocolSummaryTag.TURBO_TOC_AUTOZERO_CHANGED:
                        // The wording comes from the tag alone, so "false" or any number still
                        // returns "Changed" for these tags.
                        return "Changed";

                    // Unchanged Fields
                    case M9ProtocolSummaryTag.TOC_AUTOZERO_UNCHANGED:
                    case M9ProtocolSummaryTag.TURBO_TOC_AUTOZERO_UNCHANGED:
                        // Also fixed by the tag and independent of the value's content.
                        return "Unchanged";

                    // Unstable Fields
                    case M9ProtocolSummaryTag.TOC_AUTOZERO_UNSTABLE:
                    case M9ProtocolSummaryTag.TURBO_TOC_AUTOZERO_UNSTABLE:
                        // Also fixed by the tag and independent of the value's content.
                        return "Unstable";

                    // interesting cond fields
                    case M9ProtocolSummaryTag.SAMPLE_CELL_VER_MAX_COND:
                    case M9ProtocolSummaryTag.SAMPLE_CELL_VER_MIN_COND:
                        // Printed with three decimals and no unit, without the size-based decimals
                        // that convertCondToString applies.
                        return convertDoubleToString(doubleValue, 3);

                    // cond percent diff with 1 decimal
                    case M9ProtocolSummaryTag.SAMPLE_CELL_VER_ALLOWED_PERCENT_DIFF:
                        // One decimal, so 4.96 gives "5.0".
                        return convertDoubleToString(doubleValue, 1);
                }
            }

            // Reached by the empty-result tag, by tags with no case (CERTIFIED_FSE_LICENSE_KEY,
            // for example), and by values that are neither numbers nor the recognised strings.
            return value;
        }

        #endregion Public Methods

        #region Private Methods

        private static double roundUp(double n, uint d) {
            // Rounds half up to d decimals by scaling by 10^d, adding 0.5, flooring and scaling
            // back. For d = 0, 99.96 becomes floor(100.46) = 100. Here it only receives values of
            // at least 99.95.
            return Math.Floor(n * Math.Pow(10, d) + 0.5) / Math.Pow(10, d);
        }

        private static string convertDoubleToString(double value) {
            // Two decimals is the default for tags that set no precision of their own.
            return convertDoubleToString(value, 2);
        }

        private static string convertDoubleToString(double value, int precision) {
            // The inner Format turns precision 3 into the pattern "{0:F3}", and the outer Format
            // applies it. No format provider is passed, so the current culture sets the decimal
            // separator, unlike the invariant-culture parsing.
            return string.Format(string.Format("{{0:F{0}}}", precision), value);
        }

        private static string convertFlowRateToString(double value) {
            // Flow rates always get exactly one decimal.
            return convertDoubleToString(value, 1);
        }

        /// <summary>
        /// Picks decimals by size so that at most four significant figures show. Below 9.995 it
        /// uses two decimals, below 99.95 one, and above that none. Each limit is the point where
        /// rounding would spill into the next band: 9.996 at two decimals would print "10.00", so
        /// it falls to the one-decimal band and prints "10.0".
        /// </summary>
        private static string convertPercentToString(double value) {
            if (value < 0) {
                var posValue = value * -1;
                // A magnitude that would round to zero is printed as "0.00" so the result never
                // reads "-0.00".
                if (posValue < 0.005)
                    return convertDoubleToString(0, 2);
                // Formats the magnitude with the same bands and adds the minus sign afterwards:
                // -12.34 gives "-12.3".
                var posValStr = convertPercentToString(posValue);
                return string.Format("-{0}", posValStr);
            }
            if (value < 9.995) {
                return convertDoubleToString(value, 2);
            }
            if (value < 99.95) {
                return convertDoubleToString(value, 1);
            }

            // Values of 99.95 and up are rounded half up to a whole number first: 250.5 becomes
            // floor(251.0) = 251.
            value = roundUp(value, 0);

            // The inner roundUp now receives a whole number and returns it unchanged, so F0 prints
            // it with no further rounding, giving "251".
            return convertDoubleToString(roundUp(value, 0), 0);
        }

        /// <summary>
        /// Formats a TOC value given in ppb. Up to 999.5 it keeps ppb with 2, 1 or 0 decimals. From
        /// there it divides by 1000 and applies the same bands in ppm. The unit is not appended
        /// here; getTocUnit and getLODTocUnit use the same 999.5 threshold so the number and unit
        /// agree.
        /// </summary>
        private static string convertPpbToString(double value) {
            if (value < 0) {
                var posValue = value * -1;
                // As with percentages, tiny negative values print as "0.00" instead of "-0.00".
                if (posValue < 0.005)
                    return convertDoubleToString(0, 2);
                var posValStr = convertPpbToString(posValue);
                return string.Format("-{0}", posValStr);
            }

            if (value < 9.995) {
                return convertDoubleToString(value, 2);
            }
            if (value < 99.95) {
                return convertDoubleToString(value, 1);
            }
            if (value < 999.5) {
                // Whole ppb from 99.95 to just under 999.5, so 999.4 gives "999" while 999.5 moves
                // to ppm.
                return convertDoubleToString(value, 0);
            }

            // Example: 1234 ppb gives 1.234 ppm, shown "1.23"; 56789 gives "56.8"; 250000 gives
            // "250".
            var ppmValue = value / 1000;
            if (ppmValue < 9.995) {
                return convertDoubleToString(ppmValue, 2);
            }
            if (ppmValue < 99.95) {
                return convertDoubleToString(ppmValue, 1);
            }
            return convertDoubleToString(ppmValue, 0);
        }

        private static string convertPpbToLodString(double value, double lod) {
            // A negative lod turns substitution off, so the value is formatted as is.
            if (lod < 0) {
                return convertPpbToString(value);
            }
            else if (value < lod) {
                // The limit goes through the same ppb/ppm bands as a value: a lod of 1500 shows as
                // "<1.50".
                return string.Format("<{0}", convertPpbToString(lod));
            }
            else {
                return convertPpbToString(value);
            }
        }

        /// <summary>
        /// Picks the unit from the magnitude, so -1500 gives "ppm". The 999.5 threshold is the same
        /// one where convertPpbToString switches to dividing by 1000.
        /// </summary>
        private static string getTocUnit(double ppbValue) {
            if (ppbValue < 0) {
                return getTocUnit(ppbValue * -1);
            }
            else if (ppbValue < 999.5) {
                return "ppb";
            }
            else {
                return "ppm";
            }
        }

        /// <summary>
        /// With a negative lod this defers to getTocUnit. Otherwise "ppm" is chosen when the raw
        /// value or lod reaches 999.5, since a value below lod is shown as lod.
        /// </summary>
        private static string getLODTocUnit(double ppbValue, double limitOfDetection) {
            if (limitOfDetection < 0) {
                return getTocUnit(ppbValue);
            }
            else if (ppbValue < 999.5 && limitOfDetection < 999.5) {
                return "ppb";
            }
            else {
                return "ppm";
            }
        }

        /// <summary>
        /// Formats conductivity, always in the caller's uS/cm, with 3, 2, 1 or 0 decimals by size.
        /// This gives one more decimal than the percent and ppb helpers. Each limit sits where
        /// rounding would spill over: 9.9996 falls to the two-decimal band and prints "10.00".
        /// </summary>
        private static string convertCondToString(double value) {
            if (value < 0) {
                var posValue = value * -1;
                // Magnitudes below 0.0005 would round to zero at three decimals, so they print
                // "0.000" without a sign.
                if (posValue < 0.0005)
                    return convertDoubleToString(0, 3);
                // Formats the magnitude and then adds the sign: -0.12345 gives "-0.123".
                var posValStr = convertCondToString(posValue);
                return string.Format("-{0}", posValStr);
            }

            if (value < 9.9995) {
                //uS/cm
                return convertDoubleToString(value, 3);
            }
            if (value < 99.995) {
                //uS/cm
                return convertDoubleToString(value, 2);
            }
            if (value < 999.95) {
                // From 99.995 to just under 999.95 one decimal is shown, so 123.456 gives "123.5".
                return convertDoubleToString(value, 1);
            }
            // From 999.95 upward whole numbers are printed with no scaling to another unit: 1500.4
            // gives "1500".
            return convertDoubleToString(value, 0);
        }
        #endregion Private Methods
    }
}
