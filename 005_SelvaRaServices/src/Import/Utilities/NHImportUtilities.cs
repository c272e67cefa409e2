/*
 * Turns the English labels in DP900 report summaries into localization keys and assembles them
 * into ProtocolResultSummary objects. Three lookups cover test names, summary item descriptions
 * within a test, and table column headers within a test. Each returns the name of a
 * MultiLanguageFieldName member, such as "Test_Linearity", or, when no case matches, usually logs
 * at Debug and returns the input text. CreateResultSummary drives all three while walking the
 * summaries and numbers every item with one running row counter. Matching is exact and
 * case-sensitive unless noted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.DP900;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;

namespace SelvaRa.Services.Import.Utilities
{
    public static class NHImportUtilities
    {
        /// <summary>
        /// Some tests have two accepted spellings that map to one key: "JP Protocol" and
        /// "JPProtocol", and "System Suitability" and "Suitability".
        /// </summary>
        public static string GetTestNameLocalizationKey(string testName)
        {
            switch (testName)
            {
                case "Linearity":
                    return MultiLanguageFieldName.Test_Linearity.ToString();

                case "LOD/LOQ":
                    return MultiLanguageFieldName.Test_LOD_LOQ.ToString();

                case "Accuracy":
                    return MultiLanguageFieldName.Test_Accuracy.ToString();

                case "Precision":
                    return MultiLanguageFieldName.Test_Precision.ToString();

                case "JP Protocol":
                case "JPProtocol":
                    return MultiLanguageFieldName.Test_JpProtocol.ToString();

                case "Robustness":
                    return MultiLanguageFieldName.Test_Robustness.ToString();

                case "Specificity":
                    return MultiLanguageFieldName.Test_Specificity.ToString();

                case "System Suitability":
                case "Suitability":
                    return MultiLanguageFieldName.Test_Suitability.ToString();

                case "TOC Verification":
                    return MultiLanguageFieldName.Test_TocVerification.ToString();

                case "IC Verification":
                    return MultiLanguageFieldName.Test_IcVerification.ToString();

                case "TC Calibration":
                    return MultiLanguageFieldName.Test_TcCalibration.ToString();

                case "IC Calibration":
                    return MultiLanguageFieldName.Test_IcCalibration.ToString();

                case "Autoreagent Verification":
                    return MultiLanguageFieldName.Test_AutoreagentVerification.ToString();

                case "Flow Rate Calibration":
                    return MultiLanguageFieldName.Test_FlowRateCal.ToString();

                case "Peak Times":
                    return MultiLanguageFieldName.Test_PeakTimes.ToString();

                default:
                    {
                        // Names containing "ppb IC" or "ppm IC", such as "500 ppb IC", come back
                        // unchanged without a log entry. Every other unknown name also comes back
                        // unchanged, but it is logged.
                        if (Regex.IsMatch(testName, "pp[bm] IC"))
                        {
                            return testName;
                        }

                        Log.Debug(null, "Missing localized string for DP900 test: " + testName);
                        return testName;
                    }
            }
        }

        /// <summary>
        /// The key depends on both the test and the description. "Pass (range 85% - 115%)" gives a
        /// Robustness, Specificity or Suitability key depending on testName. Every unmatched pair,
        /// including a known description under an unlisted test such as "TOC Verification", leaves
        /// the switch for the shared log and returns the description unchanged.
        /// </summary>
        public static string GetDescriptionLocalizationKey(string testName, string description)
        {
            switch (testName)
            {
                case "Linearity":
                    switch (description)
                    {
                        // Shared measures reuse one key across tests, so Item_Slope and
                        // Item_YIntercept serve both Linearity and LOD/LOQ, and changing one
                        // affects both.
                        case "Slope":
                            return MultiLanguageFieldName.Item_Slope.ToString();

                        case "Intercept":
                            return MultiLanguageFieldName.Item_YIntercept.ToString();

                        case "Correlation":
                            return MultiLanguageFieldName.Item_Linearity_Correlation.ToString();

                        case "Correlation R2":
                            return MultiLanguageFieldName.Item_Linearity_CorrelationR2.ToString();

                        case "Pass/Fail":
                            return MultiLanguageFieldName.Item_Linearity_PassFail.ToString();

                        default:
                            break;
                    }
                    break;

                case "LOD/LOQ":
                    switch (description)
                    {
                        case "Slope":
                            return MultiLanguageFieldName.Item_Slope.ToString();

                        case "Intercept":
                            return MultiLanguageFieldName.Item_YIntercept.ToString();

                        case "LOD":
                            return MultiLanguageFieldName.Item_LOD.ToString();

                        case "LOQ":
                            return MultiLanguageFieldName.Item_LOQ.ToString();

                        default:
                            break;
                    }
                    break;

                case "Accuracy":
                    switch (description)
                    {
                        case "Certified TOC Standard Conc":
                            return MultiLanguageFieldName.Item_CertifiedTocStdConc.ToString();

                        case "Blank TOC Conc (Avg)":
                            return MultiLanguageFieldName.Item_BlankTocConc.ToString();

                        case "Measured TOC Conc (Avg)":
                            return MultiLanguageFieldName.Item_MeasuredTocConc.ToString();

                        case "Percent Diff":
                            return MultiLanguageFieldName.Item_Accuracy_PercentDiff.ToString();

                        case "Adjusted Standard":
                            return MultiLanguageFieldName.Item_Accuracy_AdjustedStandard.ToString();

                        // Both spacings of the range label are accepted, so ("Accuracy", "Range
                        // (+/-7%)") and ("Accuracy", "Range (+/- 7%)") both return
                        // "Item_Accuracy_PercentDiffPassFail".
                        case "Range (+/- 7%)":
                        case "Range (+/-7%)":
                            return MultiLanguageFieldName.Item_Accuracy_PercentDiffPassFail.ToString();

                        default:
                            break;
                    }
                    break;

                case "Precision":
                    switch (description)
                    {
                        // Precision reuses the measured-concentration key from Accuracy.
                        case "Measured TOC Conc (Avg)":
                            return MultiLanguageFieldName.Item_MeasuredTocConc.ToString();

                        case "SD":
                            return MultiLanguageFieldName.Item_SD.ToString();

                        case "RSD":
                            return MultiLanguageFieldName.Item_RSD.ToString();

                        case "Range (+3%)":
                            return MultiLanguageFieldName.Item_Precision_RsdPassFail.ToString();

                        default:
                            break;
                    }
                    break;

                case "JP Protocol":
                case "JPProtocol":
                    // Only JP Protocol trims the description, so " Blank " matches here. Under any
                    // other test, surrounding spaces make the lookup miss.
                    switch (description.Trim())
                    {
                        case "Blank":
                        case "Reagent Water Blank":
                            return MultiLanguageFieldName.Item_JP_ReagentWaterBlank.ToString();

                        case "500ppbC SDBS":
                            return MultiLanguageFieldName.Item_JP_SDBS.ToString();

                        // The short and long report labels for the same value share a key, both
                        // here and for the pass/fail line below.
                        case "BlankCorr 500ppbC SDBS":
                        case "Blank Corrected 500ppbC SDBS Value":
                            return MultiLanguageFieldName.Item_JP_SdbsRecovery.ToString();

                        case "BlankCorr 500ppbC SDBS Pass/Fail":
                        case "Blank Corrected 500ppbC SDBS Recovery (≥ 450ppb)":
                            return MultiLanguageFieldName.Item_JP_SdbsRecoveryPassFailCriteria.ToString();

                        default:
                            break;
                    }
                    break;
                case "Robustness":
                    switch (description)
                    {
                        case "Rw":
                            return MultiLanguageFieldName.Item_Rw.ToString();

                        case "Rs":
                            return MultiLanguageFieldName.Item_Rs.ToString();

                        case "Rss":
                            return MultiLanguageFieldName.Item_Rss.ToString();

                        case "Relative Recovery":
                            return MultiLanguageFieldName.Item_Robustness_RelativeRecovery.ToString();

                        // The "Pass/Fail" and "Pass" wordings of the recovery criterion map to one
                        // key.
                        case "Pass/Fail (range 85% - 115%)":
                        case "Pass (range 85% - 115%)":
                            return MultiLanguageFieldName.Item_Robustness_RecoveryPassFail.ToString();

                        default:
                            break;
                    }
                    break;
                case "Specificity":
                    switch (description)
                    {
                        case "Certified TOC Standard Conc":
                            return MultiLanguageFieldName.Item_CertifiedTocStdConc.ToString();

                        // Specificity accepts both abbreviated labels, such as "Adj Std
                        // Concentration" and "Meas Toc Conc", and the spelled-out labels for the
                        // same quantity.
                        case "Blank Concentration":
                        case "Blank TOC Conc (Avg)":
                            return MultiLanguageFieldName.Item_BlankTocConc.ToString();

                        case "Adj Std Concentration":
                        case "Adjusted Standard Conc":
                            return MultiLanguageFieldName.Item_AdjustedStdConc.ToString();

                        case "Certified TOC Nicotinamide Conc":
                            return MultiLanguageFieldName.Item_Specificity_NicotinamideCertifiedConc.ToString();

                        case "Adjusted Standard Nicotinamide Conc":
                            return MultiLanguageFieldName.Item_Specificity_NicotinamideAdjustedConc.ToString();

                        case "RSD_NICOTINAMIDE SD":
                            return MultiLanguageFieldName.Item_Specificity_NicotinamideSd.ToString();

                        case "RSD_NICOTINAMIDE RSD":
                            return MultiLanguageFieldName.Item_Specificity_NicotinamideRsd.ToString();

                        case "Nicotinamide Percent Recovery":
                            return MultiLanguageFieldName.Item_Specificity_NicotinamideRecovery.ToString();

                        case "Nicotinamide Meas Toc Conc":
                        case "Nicotinamide Measured TOC Conc (Avg)":
                            return MultiLanguageFieldName.Item_Specificity_NicotinamideTocConc.ToString();

                        case "Methanol SD":
                            return MultiLanguageFieldName.Item_Specificity_MethanolSd.ToString();

                        case "Methanol RSD":
                            return MultiLanguageFieldName.Item_Specificity_MethanolRsd.ToString();

                        case "Methanol Percent Recovery":
                            return MultiLanguageFieldName.Item_Specificity_MethanolRecovery.ToString();

                        case "Methanol Meas Toc Conc":
                        case "Methanol Measured TOC Conc (Avg)":
                            return MultiLanguageFieldName.Item_Specificity_MethanolTocConc.ToString();

                        case "Certified TOC KHP Conc":
                            return MultiLanguageFieldName.Item_Specificity_KhpCertifiedConc.ToString();

                        case "Adjusted Standard KHP Conc":
                            return MultiLanguageFieldName.Item_Specificity_KhpAdjustedConc.ToString();

                        case "KHP SD":
                            return MultiLanguageFieldName.Item_Specificity_KhpSd.ToString();

                        case "KHP RSD":
                            return MultiLanguageFieldName.Item_Specificity_KhpRsd.ToString();

                        case "KHP Percent Recovery":
                            return MultiLanguageFieldName.Item_Specificity_KhpRecovery.ToString();

                        case "KHP Meas Toc Conc":
                        case "KHP Measured TOC Conc (Avg)":
                            return MultiLanguageFieldName.Item_Specificity_KhpTocConc.ToString();

                        // The same pass labels also appear under Robustness and Suitability, but
                        // here they resolve to Specificity's own key.
                        case "Specificity Pass/Fail":
                        case "Pass (range 85% - 115%)":
                        case "Pass/Fail (range 85% - 115%)":
                            return MultiLanguageFieldName.Item_Specificity_RecoveryPassFail.ToString();

                        default:
                            break;
                    }
                    break;
                case "System Suitability":
                case "Suitability":
                    switch (description)
                    {
                        // Rw, Rs and Rss map to the same keys here as under Robustness.
                        case "Rw":
                            return MultiLanguageFieldName.Item_Rw.ToString();

                        case "Rs":
                            return MultiLanguageFieldName.Item_Rs.ToString();

                        case "Rss":
                            return MultiLanguageFieldName.Item_Rss.ToString();

                        case "Response Efficiency":
                            return MultiLanguageFieldName.Item_Suitability_ResponseEfficiency.ToString();

                        case "Response Limit":
                            return MultiLanguageFieldName.Item_Suitability_ResponseLimit.ToString();

                        case "Blank Pass":
                            return MultiLanguageFieldName.Item_Suitability_BlankPass.ToString();

                        case "Response Efficiency Pass/Fail":
                        case "Pass (range 85% - 115%)":
                        case "Pass/Fail (range 85% - 115%)":
                            return MultiLanguageFieldName.Item_Suitability_ResponseEfficiencyPassFailRange.ToString();

                        default:
                            break;
                    }
                    break;
                case "TC Calibration":
                case "IC Calibration":
                    // Calibration tests have one localized item, R2. Every other description under
                    // them is logged and returned unchanged.
                    if (description == "R2")
                    {
                        return MultiLanguageFieldName.Item_Calibration_CorrelationR2.ToString();
                    }
                    break;
                // Autoreagent Verification has no item cases, so each of its descriptions takes
                // the fallback path.
                case "Autoreagent Verification":
                    break;

                default:
                    break;
            }
            // This is the single fallback for every miss above, and the returned text is the raw
            // description, not a key.
            Log.Debug(null, "Missing localized string for DP900 summary item description: " + description);
            return description;
        }

        /// <summary>
        /// Maps one column header of a test's result table to a key. Unlike the other two lookups,
        /// some headers map to an empty string instead of to a key or to the header itself.
        /// </summary>
        public static string GetTableHeaderLocalizationKey(string testName, string header)
        {
            switch (testName)
            {
                case "TOC Verification":
                case "IC Verification":
                case "TC Calibration":
                case "IC Calibration":
                case "Autoreagent Verification":
                case "Flow Rate Calibration":
                    // The six verification and calibration tests share one header set, so a header
                    // such as "Adjusted" gets the same key under any of them.
                    switch (header)
                    {
                        // The unnamed first column becomes Table_Sample. Splitting a header such
                        // as ",Expected,Measured" yields it as "".
                        case "":
                            return MultiLanguageFieldName.Table_Sample.ToString();
                        // A "Flow" column gets an empty label and is not logged.
                        case "Flow":
                            return string.Empty;
                        case "Expected":
                            return MultiLanguageFieldName.Table_Expected.ToString();
                        case "Measured":
                            return MultiLanguageFieldName.Table_Measured.ToString();
                        case "RSD":
                            return MultiLanguageFieldName.Table_RSD.ToString();
                        case "Diff":
                        case "%Diff":
                            return MultiLanguageFieldName.Table_PercentDiff.ToString();
                        case "Adjusted":
                            return MultiLanguageFieldName.Table_Adjusted.ToString();
                    }
                    break;

                case "Linearity":
                    switch (header)
                    {
                        case "Vial":
                            return MultiLanguageFieldName.Table_Linearity_Vial.ToString();

                        case "X(StdConc)":
                            return MultiLanguageFieldName.Table_Linearity_XStdConc.ToString();

                        case "Y(MeasConc)":
                            return MultiLanguageFieldName.Table_Linearity_YMeasConc.ToString();
                    }
                    break;

                case "LOD/LOQ":
                    switch (header)
                    {
                        case "Group":
                            return MultiLanguageFieldName.Table_LOD_Group.ToString();

                        case "X(MeasConc)":
                            return MultiLanguageFieldName.Table_LOD_XMeasConc.ToString();

                        case "Y(SD)":
                            return MultiLanguageFieldName.Table_LOD_YSD.ToString();
                    }
                    break;

                // Peak Times tables also treat the blank first column as the sample column,
                // followed by three peak-time columns.
                case "Peak Times":
                    switch (header)
                    {
                        case "":
                            return MultiLanguageFieldName.Table_Sample.ToString();

                        case "PeakTime1":
                            return MultiLanguageFieldName.Table_PeakTime1.ToString();

                        case "PeakTime2":
                            return MultiLanguageFieldName.Table_PeakTime2.ToString();

                        case "PeakTime3":
                            return MultiLanguageFieldName.Table_PeakTime3.ToString();
                    }
                    break;

                default:
                    // Tests named like "500 ppb IC" have their own header set, and here the blank
                    // first column stays blank instead of becoming Table_Sample.
                    if (Regex.IsMatch(testName, "pp[bm] IC"))
                    {
                        switch (header)
                        {
                            case "":
                                return string.Empty;
                            case "Expected":
                                return MultiLanguageFieldName.Table_Expected.ToString();
                            case "RSD":
                                return MultiLanguageFieldName.Table_RSD.ToString();
                            case "Prelim":
                                return MultiLanguageFieldName.Table_Prelim.ToString();
                        }
                    }
                    break;
            }
            // Misses, including unlisted headers of listed tests, are logged with both names, and
            // the header is returned unchanged.
            Log.Debug(null, $"Missing localized string for DP900 table header: {testName} - {header}");
            return header;
        }

        /// <summary>
        /// Builds one ProtocolResultSummary per DP900Summary, in input order, titled with the
        /// localized test name. The list is filled eagerly, so all lookups and Debug logs happen
        /// during this call.
        /// </summary>
        public static IEnumerable<ProtocolResultSummary> CreateResultSummary(IEnumerable<DP900Summary> summaryData)
        {
            var list = new List<ProtocolResultSummary>();
            // One counter numbers items across all summaries and is never reset. Two tests that
            // each have three items and a table get rows 1 to 4 and 5 to 8.
            int row = 1;
            foreach (DP900Summary data in summaryData)
            {
                var result = new ProtocolResultSummary(GetTestNameLocalizationKey(data.TestName), string.Empty, M9CalculationType.None);

                foreach (DP900SummaryItem summaryItem in data.Items)
                {
                    // A value that contains "pass" or "fail" anywhere, in any case, such as "PASS"
                    // or "Failed", is tagged Calculation. Any other value, such as "0.9998", is
                    // tagged Result.
                    TestResultType resultType = Regex.IsMatch(summaryItem.Value, "(Pass|Fail)", RegexOptions.IgnoreCase)
                        ? TestResultType.Calculation
                        : TestResultType.Result;

                    // The raw TestName is passed on, not the localized key, because the
                    // description and header lookups switch on the English test name.
                    string key = GetDescriptionLocalizationKey(data.TestName, summaryItem.Description);
                    result.AddItem(key, summaryItem.Value, resultType, row++);
                }

                // A table, when present, is added after all summary items as one Table item, so it
                // takes the next row number.
                if (data.TableData != null)
                {
                    // Each comma-separated header is localized on its own and the results are
                    // rejoined with commas. For "TOC Verification", ",Expected,Measured" becomes
                    // "Table_Sample,Table_Expected,Table_Measured".
                    string header = string.Join(
                        ",",
                        data.TableData.Header.Split(',')
                                             .Select(p => GetTableHeaderLocalizationKey(data.TestName, p)));

                    // The table rows are joined with newlines into one string, which becomes the
                    // item value paired with the localized header line.
                    string rows = string.Join("\n", data.TableData.Rows);
                    result.AddItem(header, rows, TestResultType.Table, row++);
                }

                // A summary with no items and no table still adds an entry that holds only its
                // test name.
                list.Add(result);
            }

            return list;
        }
    }
}
