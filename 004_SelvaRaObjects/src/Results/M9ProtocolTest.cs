/*
 * Builds the display model for one M9 protocol test from a ProtocolResultSummary. The constructor
 * localizes names against the DP2 resources and records the calculation type and its image. It
 * then sorts the summary items by Order into calculation and overall result rows and appends rows
 * from GetCustomResults. GetCustomResults chooses by protocol type: user protocols add per-vial
 * criteria rows, calibration protocols add per-vial RSD criteria rows, and other types add
 * nothing.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Extensions;
using SelvaRa.Objects.Formatting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Results
{
    public class M9ProtocolTest : ProtocolTest
    {
        public M9ProtocolTest(AnalyzerType analyzerType, ProtocolResultSummary resultSummary)
        {
            TestName = resultSummary.TestName.ToLocalized(ResourceKeySource.DP2);
            CalculationName = resultSummary.CalculationName.ToLocalized(ResourceKeySource.DP2);
            // The raw integer is cast to M9CalculationType and also drives the image name and
            // ShowEquation; e.g. a summary CalculationType of 0 hides the equation.
            CalculationType = (M9CalculationType)resultSummary.CalculationType;
            CalculationImage = ((M9CalculationType)resultSummary.CalculationType).ImageName();

            // The comparison uses the unlocalized TestName; a summary named
            // "SystemResult_CustomCriteria" contributes no item rows, leaving only the custom rows
            // added later.
            var protocolResultSummaryItems = string.Equals(resultSummary.TestName, "SystemResult_CustomCriteria") ? new List<ProtocolResultSummaryItem>()
                : resultSummary.ProtocolResultSummaryItems.OrderBy(p => p.Order).ToList();
            var calculations = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();
            foreach (var item in protocolResultSummaryItems)
            {
                // Table items and any other type are dropped here; only Calculation and Result
                // items become rows, in Order sequence.
                switch ((TestResultType)item.ResultType)
                {
                    case TestResultType.Calculation:
                        calculations.Add(new ProtocolTestResult(analyzerType, TestName, item));
                        break;
                    case TestResultType.Result:
                        overallResults.Add(new ProtocolTestResult(analyzerType, TestName, item));
                        break;
                    default:
                        break;
                }
            }

            // Custom rows are appended after the Result rows; null or empty returns are skipped,
            // which covers the null GetMultipointCalResults can return.
            IEnumerable<ProtocolTestResult> customResults = GetCustomResults(resultSummary);
            if (customResults != null && customResults.Any())
            {
                overallResults.AddRange(customResults);
            }

            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = (int)CalculationType != 0;
        }

        /// <summary>
        /// Virtual and invoked from the constructor, so a subclass override runs before that
        /// subclass's constructor body.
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
                default: return new List<ProtocolTestResult>();
            }
        }

        private IEnumerable<ProtocolTestResult> GetUserCriteriaResults(ProtocolResult protocol, ProtocolResultSummary summary)
        {
            var results = new List<ProtocolTestResult>();
            // Criteria rows come only from summaries whose CalculationType is 18; any other value
            // gives an empty list.
            if (summary.CalculationType == 18)
            {
                var rs = protocol.VialResults.Where(p => (SampleType?)p.SampleTypeId == SampleType.Sample_Criteria);
                // Each Sample_Criteria vial adds two rows: the percent difference labelled with
                // step number and TOC concentration, then an indented pass/fail line for its
                // PercentDiffCriteria, where a null Passed reads as fail.
                foreach (var result in rs)
                {
                    var toc = result.ConcentrationPpb.TocNoLod(true);
                    var criteriaPercentResult = new ProtocolTestResult(string.Format(DpResources.SystemResult_calcCustomTOCPercentDifferenceWithStep, result.StepNumber, toc), result.PercentDiff.Percent(true));
                    results.Add(criteriaPercentResult);

                    var criteriaPercentPassFail = new ProtocolTestResult($"\t{string.Format(DpResources.SystemResult_calcCustomTOCLevelWithinLimits, result.VialResultExt.PercentDiffCriteria)}", StringFormat.PassFail(result.Passed ?? false));
                    results.Add(criteriaPercentPassFail);
                }
            }

            return results;
        }

        private IEnumerable<ProtocolTestResult> GetMultipointCalResults(ProtocolResult protocol)
        {
            // Low means a concentration from 0 to 250 inclusive, e.g. 250 is low and 251 is not;
            // for a negative concentration only a non-custom calibration whose sample name
            // contains "250 ppb" counts as low.
            bool IsLowConcentration(VialResult vial, bool isCustomMultipointCalibration)
            {
                const int LowConcentrationLimit = 250;
                return vial.ConcentrationPpb >= 0 ? vial.ConcentrationPpb <= LowConcentrationLimit : !isCustomMultipointCalibration && vial.SampleName.Contains("250 ppb");
            }

            const int LowConcentration = 250;
            var name = protocol.Name;
            // Only ProtocolTypeId 7 with "Multipoint" in the name produces rows; otherwise null is
            // returned.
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
                    // Each vial needs a SampleTypeId value here because .Value is read directly.
                    var sampleType = (SampleType)vial.SampleTypeId.Value;
                    var criteriaRsdLimit = string.Empty;
                    var result = StringFormat.PassFail(vial.Passed ?? false);

                    // Because && binds before ||, sample type 0 falls back to the name, with "TOC"
                    // tested before "IC"; vials matching neither add no row.
                    if (sampleType.IsTocType() || (int)sampleType == 0 && vial.SampleName.Contains("TOC"))
                    {
                        // TOC vials get RSDLeq5 when the protocol is Turbo or the vial is low,
                        // else RSDLeq3.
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
                            // Outside Turbo, IC vials compare concentration to 250 directly, so a
                            // negative value also takes the within-10 and RSDLeq5 label.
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
