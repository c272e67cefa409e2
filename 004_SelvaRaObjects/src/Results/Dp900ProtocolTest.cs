/*
 * Builds the display model for one DP900 protocol test from a ProtocolResultSummary. The
 * constructor localizes the test and calculation names and walks the summary items in Order. It
 * sorts each item by result type into calculation rows, overall result rows or a single table,
 * then appends extra rows from GetCustomResults. GetCustomResults picks by protocol type: user
 * protocols get per-vial criteria rows, calibration protocols get per-vial RSD criteria rows, and
 * other types get none. The collected lists are exposed read-only at the end.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Library.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Results
{
    public class Dp900ProtocolTest : ProtocolTest
    {
        public Dp900ProtocolTest(AnalyzerType analyzerType, ProtocolResultSummary resultSummary)
        {
            TestName = resultSummary.TestName.ToLocalized(ResourceKeySource.DP900);
            CalculationName = resultSummary.CalculationName.ToLocalized(ResourceKeySource.DP900);

            // Items are processed by ascending Order, so rows keep that sequence within each list
            // however the summary stored them.
            var protocolResultSummaryItems = resultSummary.ProtocolResultSummaryItems.OrderBy(p => p.Order).ToList();
            var calculations = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();
            ProtocolTable table = null;
            foreach (var item in protocolResultSummaryItems)
            {
                // Item types other than Calculation, Result and Table fall to default and produce
                // nothing.
                switch ((TestResultType)item.ResultType)
                {
                    case TestResultType.Calculation:
                        calculations.Add(new ProtocolTestResult(analyzerType, TestName, item));
                        break;
                    case TestResultType.Result:
                        overallResults.Add(new ProtocolTestResult(analyzerType, TestName, item));
                        break;
                    case TestResultType.Table:
                        // A second Table item is logged and then replaces the first, so only the
                        // last table in Order reaches TableData.
                        if (table != null)
                        {
                            //Rare instance: more than 1 table in protocol summary, log this instance
                            Log.Error($"Multiple table items in protocol summary. {item.Description} : {item.Result}");
                        }

                        table = new ProtocolTable();
                        // Description holds comma-separated header keys; blank or whitespace keys
                        // become empty headers and the rest are formatted for the analyzer, e.g.
                        // "A,,B" gives three headers with an empty middle one.
                        var headers = item.Description.Split(',').Select(headerKey => string.IsNullOrWhiteSpace(headerKey) ? string.Empty : StringFormat.ResultSummaryDescription(analyzerType, headerKey));
                        table.Header.AddRange(headers);

                        // Result holds the cells: each newline-separated line becomes a row split
                        // on commas, so "1,2\n3,4" yields two rows of two cells, each cell
                        // formatted with the test name and the whole Description string.
                        var tableValues = item.Result.Split('\n');
                        foreach (var tableValue in tableValues)
                        {
                            var rowValues = tableValue.Split(',').Select(value => StringFormat.ResultSummaryValue(analyzerType, TestName, item.Description, value));
                            table.Rows.Add(new ProtocolTableRow(rowValues));
                        }

                        break;
                    default:
                        break;
                }
            }

            // Custom rows go after every Result item; a null or empty return leaves overallResults
            // as it is, which covers the null GetMultipointCalResults can return.
            IEnumerable<ProtocolTestResult> customResults = GetCustomResults(resultSummary);
            if (customResults != null && customResults.Any())
            {
                overallResults.AddRange(customResults);
            }

            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            // TableData stays null when no Table item was present.
            TableData = table;
            // The equation is shown only for a nonzero CalculationType.
            ShowEquation = (int)CalculationType != 0;
        }

        /// <summary>
        /// Virtual and called from the constructor, so an override in a subclass runs before that
        /// subclass's own constructor body.
        /// </summary>
        protected virtual IEnumerable<ProtocolTestResult> GetCustomResults(ProtocolResultSummary summary)
        {
            var protocol = summary.ProtocolResult;
            var type = protocol.ProtocolTypeEnum;
            switch (type)
            {
                // This handles TOC Tolerance Test
                case ProtocolType.User:
                    return GetUserCriteriaResults(protocol, summary);
                // Handles general TOC/IC calibration overview
                case ProtocolType.Calibration:
                    return GetMultipointCalResults(protocol);
                // Any other protocol type adds no rows.
                default: return new List<ProtocolTestResult>();
            }
        }

        private IEnumerable<ProtocolTestResult> GetUserCriteriaResults(ProtocolResult protocol, ProtocolResultSummary summary)
        {
            var results = new List<ProtocolTestResult>();
            // Criteria rows are produced only when the summary's CalculationType is 18; otherwise
            // the list comes back empty.
            if (summary.CalculationType == 18)
            {
                // Only vials whose SampleTypeId maps to Sample_Criteria are reported; a null
                // SampleTypeId never matches.
                var rs = protocol.VialResults.Where(p => (SampleType?)p.SampleTypeId == SampleType.Sample_Criteria);
                foreach (var result in rs)
                {
                    var toc = result.ConcentrationPpb.TocNoLod(true);
                    // Each criteria vial yields two rows, first its percent difference labelled
                    // with the step number and the TOC concentration.
                    var criteriaPercentResult = new ProtocolTestResult(string.Format(DpResources.SystemResult_calcCustomTOCPercentDifferenceWithStep, result.StepNumber, toc), result.PercentDiff.Percent(true));
                    results.Add(criteriaPercentResult);

                    // The second row is tab-indented and names the vial's PercentDiffCriteria with
                    // its pass/fail; a null Passed is shown as a fail.
                    var criteriaPercentPassFail = new ProtocolTestResult($"\t{string.Format(DpResources.SystemResult_calcCustomTOCLevelWithinLimits, result.VialResultExt.PercentDiffCriteria)}", StringFormat.PassFail(result.Passed ?? false));
                    results.Add(criteriaPercentPassFail);
                }
            }

            return results;
        }

        private IEnumerable<ProtocolTestResult> GetMultipointCalResults(ProtocolResult protocol)
        {
            // A vial is low when its concentration lies from 0 to 250 ppb inclusive, e.g. 100 is
            // low and 500 is not; a negative concentration falls back to the sample name
            // containing "250 ppb", and in a custom calibration it is never low.
            bool IsLowConcentration(VialResult vial, bool isCustomMultipointCalibration)
            {
                const int LowConcentrationLimit = 250;
                return vial.ConcentrationPpb >= 0 ? vial.ConcentrationPpb <= LowConcentrationLimit : !isCustomMultipointCalibration && vial.SampleName.Contains("250 ppb");
            }

            const int LowConcentration = 250;
            var name = protocol.Name;
            // Rows are built only when ProtocolTypeId is 7 and the name contains "Multipoint"; in
            // every other case the method returns null, which the constructor's null check
            // absorbs.
            var isTocIcCal = 7 == protocol.ProtocolTypeId;
            var isMultipoint = name.Contains("Multipoint");

            List<ProtocolTestResult> protocolCalChecks = null;
            if (isTocIcCal && isMultipoint)
            {
                var isTocTurbo = name.Contains("Turbo");
                var isCalWizEditLevels = name.Contains("Custom");
                protocolCalChecks = new List<ProtocolTestResult>();

                foreach (var vial in protocol.VialResults)
                {
                    // SampleTypeId is read with .Value, so each vial in such a protocol has to
                    // carry a sample type.
                    var sampleType = (SampleType)vial.SampleTypeId.Value;
                    var criteriaRsdLimit = string.Empty;
                    var result = StringFormat.PassFail(vial.Passed ?? false);

                    // && binds tighter than ||, so a vial qualifies by a TOC sample type or by
                    // sample type 0 with "TOC" in its name; the TOC test runs first, and vials
                    // matching neither branch add no row.
                    if (sampleType.IsTocType() || (int)sampleType == 0 && vial.SampleName.Contains("TOC"))
                    {
                        // Turbo protocols and low vials get the RSDLeq5 label, the rest RSDLeq3;
                        // e.g. a non-Turbo 500 ppb vial gets RSDLeq3.
                        criteriaRsdLimit = isTocTurbo || IsLowConcentration(vial, isCalWizEditLevels) ? DpResources.SystemResult_RSDLeq5 : DpResources.SystemResult_RSDLeq3;
                        protocolCalChecks.Add(new ProtocolTestResult($"{vial.SampleName} {criteriaRsdLimit}", result));
                    }
                    else if (sampleType.IsICType() || (int)sampleType == 0 && vial.SampleName.Contains("IC"))
                    {
                        if (isTocTurbo)
                        {
                            criteriaRsdLimit = DpResources.SystemResult_RSDLeq5;
                        }
                        else
                        {
                            // IC limits skip the custom and sample-name fallback: any
                            // concentration at or below 250, negatives included, gets the
                            // within-10 and RSDLeq5 label.
                            criteriaRsdLimit = vial.ConcentrationPpb <= LowConcentration ? DpResources.SystemResult_PercentDifferenceWithin10AndRSDLeq5 : DpResources.SystemResult_PercentDifferenceWithin10AndRSDLeq3;
                        }

                        protocolCalChecks.Add(new ProtocolTestResult($"{vial.SampleName} {criteriaRsdLimit}", result));
                    }
                }
            }

            return protocolCalChecks;
        }
    }
}
