/*
 * Builds the summary rows for a conductivity linearity regression. It selects items by prefix and
 * adds five calculation rows: correlation coefficient R, its square R², regression slope,
 * regression y-intercept and residual sum of squares. Only R² also gets a pass/fail overall row.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Results.M500
{
    public class CondLinearityTest : ProtocolTest
    {
        public const double CorrelationCoefLimit = 0.999;

        public CondLinearityTest(IEnumerable<ProtocolResultSummaryItem> items)
        {
            var correlationCoefItems = items.Where(p => p.Description.StartsWith("correlation")).ToList();
            // The indexing below needs at least one "correlation" item, two "sq" items (value,
            // then pass/fail), two "regression" items (slope, then intercept) and one "residual"
            // item.
            var correlationSqItems = items.Where(p => p.Description.StartsWith("sq")).ToList();
            var regressionValueItems = items.Where(p => p.Description.StartsWith("regression")).ToList();
            var residualValueItems = items.Where(p => p.Description.StartsWith("residual")).ToList();

            var calculationResults = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            calculationResults.Add(new ProtocolTestResult($"{M500Resources.Summary_CorrelationCoefficient} (R)", Format("{0}", correlationCoefItems[0].Result)));

            string correlationSquaredDesc = M500Resources.Summary_SquareOfCorrelationCoef;
            calculationResults.Add(new ProtocolTestResult($"{correlationSquaredDesc} (R²)", Format("{0}", correlationSqItems[0].Result)));
            // The label compares R² with 0.999, rendered as "≥ 0.999". The verdict itself is the
            // stored flag in the second "sq" item, not a comparison made here.
            overallResults.Add(new ProtocolTestResult(
                                   $"{correlationSquaredDesc} ≥ {CorrelationCoefLimit:0.000}",
                                   ToPassFail(correlationSqItems[1].Result)));

            calculationResults.Add(new ProtocolTestResult(M500Resources.Summary_RegressionSlope, Format("{0}", regressionValueItems[0].Result)));
            // Units are fixed text appended to the stored value; the slope row carries no unit.
            calculationResults.Add(new ProtocolTestResult(M500Resources.Summary_RegressionYIntercept, Format("{0} μS/cm", regressionValueItems[1].Result)));

            calculationResults.Add(new ProtocolTestResult(M500Resources.Summary_ResidualSumOfSquares, Format("{0} μS/cm²", residualValueItems[0].Result)));

            Calculations = calculationResults.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
