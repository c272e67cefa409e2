/*
 * Builds conductivity verification rows in which the percent-difference limit comes from the data
 * rather than a constant. The condDiff items hold the value, the limit and the pass/fail flag in
 * that order. The RSD check uses a fixed 1 % limit.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Results.M500
{
    public class CondVerification : ProtocolTest
    {
        public const double RsdLimit = 1;

        public CondVerification(IEnumerable<ProtocolResultSummaryItem> items)
        {
            var condPercentDiffItems = items.Where(p => p.Description.StartsWith("condDiff")).ToList();
            var condRsdItems = items.Where(p => p.Description.StartsWith("condRSD")).ToList();

            var calculationResults = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            var diffDescription = string.Format(M500Resources.Summary_TypePercentDiff, M500Resources.Summary_Conductivity);
            calculationResults.Add(new ProtocolTestResult(diffDescription, Format("{0} %", condPercentDiffItems[0].Result)));
            // The overall row is added only if a second item exists and its text does not start
            // with "-1". For example, ["1.2","5","True"] gives "… ± 5 %" with a pass, while a
            // limit of "-1" or "-10" adds no row. When the row is added, a third item must exist.
            if (condPercentDiffItems.Count > 1 && !condPercentDiffItems[1].Result.StartsWith("-1"))
            {
                overallResults.Add(new ProtocolTestResult(
                                       $"{diffDescription} ± {condPercentDiffItems[1].Result} %",
                                       ToPassFail(condPercentDiffItems[2].Result)));
            }

            calculationResults.Add(new ProtocolTestResult(M500Resources.Summary_CondRsd, Format("{0} %", condRsdItems[0].Result)));
            // Like the percent-difference value, the RSD list needs a value at index 0 and a
            // pass/fail flag at index 1.
            overallResults.Add(new ProtocolTestResult(
                                   $"{M500Resources.Summary_CondRsd} ≤ {RsdLimit:0.00} %",
                                   ToPassFail(condRsdItems[1].Result)));

            Calculations = calculationResults.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
