/*
 * Turns conductivity-calibration summary items into display rows: a standard RSD and a
 * cell-constant percent difference, each with a pass/fail row, then the new and old sample-cell
 * constants as plain values. The condStd and cellConstDiff groups are read as triples. The first
 * item is the measured value, the second is the limit written into the label, and the third is the
 * pass/fail flag, so each group needs at least three items. The standard's conductivity shown in
 * the labels comes from the first vial result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results.M500
{
    public class SpCondCalTest : ProtocolTest
    {
        public SpCondCalTest(ProtocolResult protocol, IEnumerable<ProtocolResultSummaryItem> items)
        {
            var condStd = items.Where(p => p.Description.StartsWith("condStd")).ToList();
            var cellConstDiff = items.Where(p => p.Description.StartsWith("cellConstDiff")).ToList();
            // The bare "new" and "old" prefixes match any description beginning with those
            // letters. Only the first match of each is used, and at least one must exist.
            var cellConstNew = items.Where(p => p.Description.StartsWith("new")).ToList();
            var cellConstOld = items.Where(p => p.Description.StartsWith("old")).ToList();
            var calculations = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            // ElementAtOrDefault and the null-conditional operators let a protocol with no vials,
            // or a vial without extended results, reach the formatter as null instead of throwing,
            // with FallbackValue handed over alongside.
            var specCond = NumberFormat.Conductivity(protocol.VialResults.ElementAtOrDefault(0)?.VialResultExt?.CondStandard, true, 4, FallbackValue);
            var standardDescription = string.Format(Localization.M500Resources.Summary_TypeStandard, specCond);
            var standardRsd = string.Format(Localization.M500Resources.Summary_TypeRsd, standardDescription);
            calculations.Add(new ProtocolTestResult(standardRsd, Format("{0} %", condStd[0].Result)));
            // The limit in this label is the reported text of condStd[1] rather than a constant,
            // so the label follows whatever limit the summary carries.
            overallResults.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", standardRsd, condStd[1].Result), ToPassFail(condStd[2].Result)));

            var percentDiffCond = string.Format(Localization.M500Resources.Summary_TypePercentDiff, Localization.M500Resources.Summary_CellConstant);
            calculations.Add(new ProtocolTestResult(percentDiffCond, Format("{0} %", cellConstDiff[0].Result)));
            overallResults.Add(new ProtocolTestResult(Format("{0} ± {1} %", percentDiffCond, cellConstDiff[1].Result), ToPassFail(cellConstDiff[2].Result)));

            var description = string.Format(Localization.M500Resources.Summary_NewConstant, Localization.M500Resources.Summary_SampleCell);
            var result = FallbackValue;
            // Parsing uses the invariant culture; an unparsable constant shows FallbackValue, and a
            // parsed one is shown to four decimals, e.g. 0.10004 becomes "0.1000".
            if (double.TryParse(cellConstNew[0].Result, NumberStyles.Float, CultureInfo.InvariantCulture, out var resultSc))
                result = $"{resultSc:0.0000}";
            calculations.Add(new ProtocolTestResult(description, result));

            // The old constant gets the same parse and four-decimal rounding as the new one.
            // Because it reuses description and result, result must be reset first, or a failed
            // parse would show the new constant's value.
            description = string.Format(Localization.M500Resources.Summary_OldConstant, Localization.M500Resources.Summary_SampleCell);
            result = FallbackValue;
            if (double.TryParse(cellConstOld[0].Result, NumberStyles.Float, CultureInfo.InvariantCulture, out var resultScOld))
                result = $"{resultScOld:0.0000}";
            calculations.Add(new ProtocolTestResult(description, result));

            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
