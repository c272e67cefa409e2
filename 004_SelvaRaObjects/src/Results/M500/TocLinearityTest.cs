/*
 * Builds the TOC linearity summary from protocol summary items. Items are grouped by the prefix of
 * their Description, and fixed positions within each group ([0], [1]) supply the values, so the
 * input order matters. Formatted values become the Calculations rows, and one pass/fail row goes
 * into OverallResults. Both are exposed as read-only lists. Items that must be present, such as
 * correlation, sq, regression and residual, make indexing throw ArgumentOutOfRangeException when
 * absent, while the LOD block is optional.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using System.Linq;
using System.Collections.Generic;

namespace SelvaRa.Objects.Results.M500
{
	class TocLinearityTest : ProtocolTest
	{
		/// <summary>
		/// Appears only in the overall-result label, formatted to three decimals as "≥ 0.970".
		/// </summary>
		public const decimal CorrelationCoefLimit = 0.970m;

		public TocLinearityTest(IEnumerable<ProtocolResultSummaryItem> items)
		{
			// StartsWith here is case-sensitive and culture-sensitive; a null Description throws,
			// and each group keeps the order the items came in.
			var rResult = items.Where(p => p.Description.StartsWith("correlation")).ToList();
			var sqrResult = items.Where(p => p.Description.StartsWith("sq")).ToList();
			var slopeResult = items.Where(p => p.Description.StartsWith("regression")).ToList();
			var residualSqrResult = items.Where(p => p.Description.StartsWith("residual")).ToList();
			var interceptResult = items.Where(p => p.Description.StartsWith("rwYIntercept")).ToList();
			var standardDevResult = items.Where(p => p.Description.StartsWith("rwSD")).ToList();
            var lodResult = items.Where(p => p.Description.StartsWith("LOD")).ToList();
            var loqResult = items.Where(p => p.Description.StartsWith("LOQ")).ToList();
            var calcs = new List<ProtocolTestResult>();
			var overall = new List<ProtocolTestResult>();

			// The raw Result, or "" when null, is used as is; the other rows go through Format.
			calcs.Add(new ProtocolTestResult($"{M500Resources.Summary_CorrelationCoefficient} (R)", rResult[0].Result ?? ""));

			string SqrCorrCoef = M500Resources.Summary_SquareOfCorrelationCoef;
			calcs.Add(new ProtocolTestResult($"{SqrCorrCoef} (R²)", Format("{0}", sqrResult[0].Result)));

			// The verdict comes from the second "sq" item's Result through ToPassFail; R² is not
			// compared with the limit here.
			overall.Add(new ProtocolTestResult($"{SqrCorrCoef} ≥ {CorrelationCoefLimit:0.000}", ToPassFail(sqrResult[1].Result)));

			calcs.Add(new ProtocolTestResult(M500Resources.Summary_RegressionSlope, Format("{0}", slopeResult[0].Result)));
			// The intercept is the second "regression" item, after the slope at index 0.
			calcs.Add(new ProtocolTestResult(M500Resources.Summary_RegressionYIntercept, Format("{0} ppb", slopeResult[1].Result)));

			// " ppb" is appended to the raw result before GetDecimal parses it, and FallbackValue
			// is passed along for the formatting call.
			var residualSquare = NumberFormat.ConcentrationSumOfSquares(NumberFormat.GetDecimal(residualSqrResult[0].Result + " ppb"), true, FallbackValue);
			calcs.Add(new ProtocolTestResult(M500Resources.Summary_ResidualSumOfSquares, residualSquare));

            // The LOD block needs at least one LOQ item whenever an LOD item exists, since
            // loqResult[0] is read without a check.
            if (lodResult.Any())
            {
                var standardDevLabel = string.Format(M500Resources.Summary_SampleStandardDeviation, "Rw Blank");
                // Prefers the rwSD standard deviation row; failing that, it uses the rwYIntercept
                // row; with neither, no row is added.
                if (standardDevResult.Any())
                {
                    calcs.Add(new ProtocolTestResult(standardDevLabel, Format("{0} ppb", standardDevResult[0].Result)));
                }
                else if(interceptResult.Any())
                {
                    calcs.Add(new ProtocolTestResult(DsResources.Summary_YIntercept, Format("{0} ppb", interceptResult[0].Result)));
                }
                
                calcs.Add(new ProtocolTestResult(M500Resources.Summary_Lod, Format("{0} ppb", lodResult[0].Result)));
                calcs.Add(new ProtocolTestResult(M500Resources.Summary_Loq, Format("{0} ppb", loqResult[0].Result)));
            }

            Calculations = calcs.AsReadOnly();
			OverallResults = overall.AsReadOnly();
            // The equation is hidden for this test.
            ShowEquation = false;
        }
	}
}
