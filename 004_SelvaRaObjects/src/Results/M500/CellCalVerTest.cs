/*
 * Builds the summary rows for a conductivity cell calibration verification. For both the condDiff
 * and the condRSD item lists, the first result becomes a calculation row and the second becomes a
 * pass/fail overall row. The labels of the overall rows show fixed limits of 2 and 1 percent.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Results.M500
{
    public class CellCalVerTest : ProtocolTest
    {
        public const double PercentDiffLimit = 2;
        public const double RsdLimit = 1;

        public CellCalVerTest(IEnumerable<ProtocolResultSummaryItem> items)
        {
            // Each list needs at least two matching items, value first and pass/fail flag second,
            // or the indexing below throws.
            var condPercentDiffItems = items.Where(p => p.Description.StartsWith("condDiff")).ToList();
            var condRsdItems = items.Where(p => p.Description.StartsWith("condRSD")).ToList();

            var calculationResults = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            var pdDescription = string.Format(M500Resources.Summary_TypePercentDiff, M500Resources.Summary_Conductivity);
            calculationResults.Add(new ProtocolTestResult(pdDescription, Format("{0} %", condPercentDiffItems[0].Result)));
            // The 0.00 specifier turns the limit 2 into "2.00", so the label reads "… ± 2.00 %";
            // the decimal separator follows the current culture.
            overallResults.Add(new ProtocolTestResult(
                                   string.Format("{0} ± {1:0.00} %", pdDescription, PercentDiffLimit),
                                   ToPassFail(condPercentDiffItems[1].Result)));

            var rsdDescription = string.Format(M500Resources.Summary_TypeRsd, M500Resources.Summary_Conductivity);
            calculationResults.Add(new ProtocolTestResult(rsdDescription, Format("{0} %", condRsdItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(
                                   string.Format("{0} ≤ {1:0.00} %", rsdDescription, RsdLimit),
                                   ToPassFail(condRsdItems[1].Result)));

            Calculations = calculationResults.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
