/*
 * Builds the summary rows for a TOC accuracy and precision verification from summary items
 * selected by description prefix. For both the percent-difference and the RSD item lists, the
 * first item's result becomes a calculation row. The second item's result becomes a pass/fail
 * overall row, and that row's label shows the limit. The isLowLevel flag picks which pair of
 * limits appears in those labels.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Results.M500
{
    public class AccPrecVerification : ProtocolTest
    {
        /// <summary>
        /// These limits only appear in the overall-row labels; pass or fail comes from the item's
        /// own result and is never compared against them here.
        /// </summary>
        public const decimal NormalPercentDiffLimit = 7.00m;
        public const decimal NormalRsdLimit = 3.00m;
        public const decimal LowLevelPercentDiffLimit = 20.0m;
        public const decimal LowLevelRsdLimit = 5.00m;

        public AccPrecVerification(IEnumerable<ProtocolResultSummaryItem> items, bool isLowLevel)
        {
            // Position matters: index 0 must hold the measured value and index 1 the pass/fail
            // flag, so fewer than two matching items throws ArgumentOutOfRangeException.
            var percentDiffItems = items.Where(p => p.Description.StartsWith("percent")).ToList();
            var rsdItems = items.Where(p => p.Description.StartsWith("tocRSD")).ToList();

            var calculationResults = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            // For example, isLowLevel true gives labels with limits 20.0 and 5.00; false gives
            // 7.00 and 3.00.
            decimal percentDiffLimit = isLowLevel ? LowLevelPercentDiffLimit : NormalPercentDiffLimit;
            decimal rsdLimit = isLowLevel ? LowLevelRsdLimit : NormalRsdLimit;

            var percentDiffDescription = string.Format(M500Resources.Summary_TypePercentDiff, M500Resources.Summary_Toc);
            calculationResults.Add(new ProtocolTestResult(percentDiffDescription, Format("{0} %", percentDiffItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(
                                   string.Format("{0} ± {1}", percentDiffDescription, NumberFormat.Percent(percentDiffLimit)),
                                   ToPassFail(percentDiffItems[1].Result)));

            // Formatting with an empty argument can leave stray whitespace around the placeholder,
            // which Trim removes from the label.
            var rsdDescription = string.Format(M500Resources.Summary_TocRsd, "").Trim();
            calculationResults.Add(new ProtocolTestResult(rsdDescription, Format("{0} %", rsdItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(
                                   string.Format("{0} ≤ {1:0.00}", rsdDescription, NumberFormat.Percent(rsdLimit)),
                                   ToPassFail(rsdItems[1].Result)));

            Calculations = calculationResults.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
