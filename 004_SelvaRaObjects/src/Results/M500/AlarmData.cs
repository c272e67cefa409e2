/*
 * Turns a protocol run's summary items into the rows shown in a result summary, with one class per
 * test type. Each constructor picks items out of the flat sequence by the start of their
 * Description and reads them by position. It fills two parallel lists: Calculations holds measured
 * values, and OverallResults holds limit labels with pass/fail verdicts. The lists are wrapped
 * with AsReadOnly and ShowEquation is cleared once the rows are built. The classes share no state,
 * and each relies on the caller supplying every expected item in the expected order, since a
 * missing group makes an index throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results.M500
{
    /// <summary>
    /// Conductivity calibration summary built from three conductivity standards, a cell constant
    /// comparison, a regression and the new and old constants.
    /// </summary>
    public class MpCondCalTest : ProtocolTest
    {
        public MpCondCalTest(ProtocolResult protocol, IEnumerable<ProtocolResultSummaryItem> items)
        {
            // ElementAtOrDefault and the null-conditional chain let a protocol with fewer than
            // three vials, or a vial without extension data, pass null here instead of throwing,
            // with FallbackValue passed alongside it.
            var condStd1 = NumberFormat.Conductivity(protocol.VialResults.ElementAtOrDefault(0)?.VialResultExt?.CondStandard, true, 4, FallbackValue);
            var condStd2 = NumberFormat.Conductivity(protocol.VialResults.ElementAtOrDefault(1)?.VialResultExt?.CondStandard, true, 4, FallbackValue);
            var condStd3 = NumberFormat.Conductivity(protocol.VialResults.ElementAtOrDefault(2)?.VialResultExt?.CondStandard, true, 4, FallbackValue);

            // Each group is read by position: element 0 is the calculated value, element 1 the
            // limit and element 2 the value handed to ToPassFail. Each group therefore needs at
            // least three items in that order, and an empty group throws
            // ArgumentOutOfRangeException at the first index.
            var condStd1rsd = items.Where(p => p.Description.StartsWith("condStd1")).ToList();
            var condStd2rsd = items.Where(p => p.Description.StartsWith("condStd2")).ToList();
            var condStd3rsd = items.Where(p => p.Description.StartsWith("condStd3")).ToList();
            var cellConst = items.Where(p => p.Description.StartsWith("cellConstDiff")).ToList();
            var regression = items.Where(p => p.Description.StartsWith("regression")).ToList();
            var rSquared = items.Where(p => p.Description.StartsWith("rSquared")).ToList();
            var newVal = items.Where(p => p.Description.StartsWith("new")).ToList();
            var oldVal = items.Where(p => p.Description.StartsWith("old")).ToList();

            // The two lists grow in step, one value row per criterion, except that the regression
            // slope and the two constants add a calculation row with no limit row.
            var calculations = new List<ProtocolTestResult>();
            var limits = new List<ProtocolTestResult>();

            // The formatted conductivity text of each standard is inserted into the localized
            // templates, so the standard and RSD labels name the vial by its value.
            var condStd1StandardDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeStandard, condStd1);
            var condStd2StandardDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeStandard, condStd2);
            var condStd3StandardDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeStandard, condStd3);
            var condStd1rsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeRsd, condStd1);
            var condStd2rsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeRsd, condStd2);
            var condStd3rsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeRsd, condStd3);

            // cond std 1
            calculations.Add(new ProtocolTestResult(condStd1rsdDescription, Format("{0} %", condStd1rsd[0].Result)));
            // The limit row reuses the RSD label and appends the limit, so a limit result of "2"
            // gives a label ending in "≤ 2 %".
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", condStd1rsdDescription, condStd1rsd[1].Result), ToPassFail(condStd1rsd[2].Result)));

            // cond std 2
            calculations.Add(new ProtocolTestResult(condStd2rsdDescription, Format("{0} %", condStd2rsd[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", condStd2rsdDescription, condStd2rsd[1].Result), ToPassFail(condStd2rsd[2].Result)));

            // cond std 3
            calculations.Add(new ProtocolTestResult(condStd3rsdDescription, Format("{0} %", condStd3rsd[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", condStd3rsdDescription, condStd3rsd[1].Result), ToPassFail(condStd3rsd[2].Result)));

            // cell constant
            var cellConstantDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypePercentDiff, SelvaRa.Localization.M500Resources.Summary_CellConstant);
            calculations.Add(new ProtocolTestResult(cellConstantDescription, Format("{0} %", cellConst[0].Result)));
            // Unlike the RSD rows, the cell constant limit is two-sided, shown with ±.
            limits.Add(new ProtocolTestResult(Format("{0} ± {1} %", cellConstantDescription, cellConst[1].Result), ToPassFail(cellConst[2].Result)));


            // regression slope
            calculations.Add(new ProtocolTestResult(SelvaRa.Localization.M500Resources.Summary_RegressionSlope, regression[0].Result ?? ""));

            // r-squared
            calculations.Add(new ProtocolTestResult(SelvaRa.Localization.M500Resources.Summary_SquareOfCorrelationCoef + " (R²)", rSquared[0].Result ?? ""));
            // The limit row uses the shorter label without the (R²) suffix that the calculation
            // row carries.
            limits.Add(new ProtocolTestResult(Format("{0} ≥ {1:0.000}", SelvaRa.Localization.M500Resources.Summary_SquareOfCorrelationCoef, rSquared[1].Result), ToPassFail(rSquared[2].Result)));

            // new calc constant
            var sampleCell = string.Format(SelvaRa.Localization.M500Resources.Summary_NewConstant, SelvaRa.Localization.M500Resources.Summary_SampleCell);
            string sampleCellValue = FallbackValue;
            // A constant that cannot be parsed keeps FallbackValue, so a missing or non-numeric
            // result shows as the fallback rather than failing. Parsing uses the invariant culture,
            // so "1.2345" reads the same on every culture.
            if (double.TryParse(newVal[0].Result, NumberStyles.Float, CultureInfo.InvariantCulture, out var sampleCellTemp))
            {
                // Output uses the current culture and four decimals, so a parsed 1.2 shows as
                // "1.2000", or "1,2000" under a culture with a decimal comma.
                sampleCellValue = string.Format("{0:0.0000}", sampleCellTemp);
            }
            calculations.Add(new ProtocolTestResult(sampleCell, sampleCellValue));
            
            // old calc constant
            var oldCell = string.Format(SelvaRa.Localization.M500Resources.Summary_OldConstant, SelvaRa.Localization.M500Resources.Summary_SampleCell);
            string oldCellValue = FallbackValue;
            // Same parse-or-fallback rule as the new constant above.
            if (double.TryParse(oldVal[0].Result, NumberStyles.Float, CultureInfo.InvariantCulture, out double oldCellTemp))
            {
                oldCellValue = string.Format("{0:0.0000}", oldCellTemp);
            }
            calculations.Add(new ProtocolTestResult(oldCell, oldCellValue));

            // AsReadOnly wraps the lists so callers cannot add or remove rows through these
            // properties.
            Calculations = calculations.AsReadOnly();
            OverallResults = limits.AsReadOnly();

            ShowEquation = false;
        }
    }

    /// <summary>
    /// TOC calibration summary covering blank IC and TC repeatability, three TOC standards, IC and
    /// TC slope changes and the regression fit.
    /// </summary>
    public class MpTocCalTest : ProtocolTest
    {
        public MpTocCalTest(ProtocolResult protocol, IEnumerable<ProtocolResultSummaryItem> items)
        {
            // get all the data summary items I want
            var blank1IcRsd = items.Where(p => p.Description.StartsWith("Blank1IC")).ToList();
            // Each prefix group follows the same value, limit, verdict layout as in the
            // conductivity test.
            var blank1TcRsd = items.Where(p => p.Description.StartsWith("Blank1TC")).ToList();
            var toc1500Rsd = items.Where(p => p.Description.StartsWith("TOC1500")).ToList();
            var toc1000Rsd = items.Where(p => p.Description.StartsWith("TOC1000")).ToList();
            var toc500Rsd = items.Where(p => p.Description.StartsWith("TOC500")).ToList();
            var deltaIC = items.Where(p => p.Description.StartsWith("deltaIC")).ToList();
            var deltaTC = items.Where(p => p.Description.StartsWith("deltaTC")).ToList();
            var regression = items.Where(p => p.Description.StartsWith("regression")).ToList();
            var rSquared = items.Where(p => p.Description.StartsWith("rSquared")).ToList();

            var calculations = new List<ProtocolTestResult>();
            var limits = new List<ProtocolTestResult>();

            // Unlike the conductivity test, ElementAt throws when a vial is missing, so this
            // constructor needs at least six vial results. Vials 0, 2, 4 and 5 supply the sample
            // names in the labels.
            var icRsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_IcRsd, protocol.VialResults.ElementAt(0).SampleName);
            calculations.Add(new ProtocolTestResult(icRsdDescription, Format("{0} %", blank1IcRsd[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", icRsdDescription, blank1IcRsd[1].Result), ToPassFail(blank1IcRsd[2].Result)));

            var tcRsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TcRsd, protocol.VialResults.ElementAt(0).SampleName);
            calculations.Add(new ProtocolTestResult(tcRsdDescription, Format("{0} %", blank1TcRsd[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", tcRsdDescription, blank1TcRsd[1].Result), ToPassFail(blank1TcRsd[2].Result)));

            // The vial indices pair with the prefix groups: vial 2 labels the TOC1500 group, vial
            // 4 the TOC1000 group and vial 5 the TOC500 group.
            var toc15000RsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeRsd, protocol.VialResults.ElementAt(2).SampleName);
            calculations.Add(new ProtocolTestResult(toc15000RsdDescription, Format("{0} %", toc1500Rsd[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", toc15000RsdDescription, toc1500Rsd[1].Result), ToPassFail(toc1500Rsd[2].Result)));

            var toc10000RsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeRsd, protocol.VialResults.ElementAt(4).SampleName);
            calculations.Add(new ProtocolTestResult(toc10000RsdDescription, Format("{0} %", toc1000Rsd[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", toc10000RsdDescription, toc1000Rsd[1].Result), ToPassFail(toc1000Rsd[2].Result)));

            var toc5000RsdDescription = string.Format(SelvaRa.Localization.M500Resources.Summary_TypeRsd, protocol.VialResults.ElementAt(5).SampleName);
            calculations.Add(new ProtocolTestResult(toc5000RsdDescription, Format("{0} %", toc500Rsd[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", toc5000RsdDescription, toc500Rsd[1].Result), ToPassFail(toc500Rsd[2].Result)));
            
            var deltaIcDescription = SelvaRa.Localization.M500Resources.Summary_ChangeInIcSlope;
            calculations.Add(new ProtocolTestResult(deltaIcDescription, Format("{0} %", deltaIC[0].Result)));
            // Slope changes are two-sided limits, shown with ±.
            limits.Add(new ProtocolTestResult(Format("{0} ± {1} %", deltaIcDescription, deltaIC[1].Result), ToPassFail(deltaIC[2].Result)));

            var deltaTcDescription = SelvaRa.Localization.M500Resources.Summary_ChangeInTcSlope;
            calculations.Add(new ProtocolTestResult(deltaTcDescription, Format("{0} %", deltaTC[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ± {1} %", deltaTcDescription, deltaTC[1].Result), ToPassFail(deltaTC[2].Result)));

            // The regression slope gets a calculation row but no limit row.
            calculations.Add(new ProtocolTestResult(SelvaRa.Localization.M500Resources.Summary_TocRegressionSlope, Format("{0}", regression[0].Result)));
            var rSqareddescription = SelvaRa.Localization.M500Resources.Summary_RSquared;
            calculations.Add(new ProtocolTestResult(rSqareddescription, Format("{0}", rSquared[0].Result)));
            limits.Add(new ProtocolTestResult(Format("{0} ≥ {1}", rSqareddescription, rSquared[1].Result), ToPassFail(rSquared[2].Result)));

            Calculations = calculations.AsReadOnly();
            OverallResults = limits.AsReadOnly();

            ShowEquation = false;
        }
    }

    /// <summary>
    /// Resistance verification summary: one known resistance, the cell constant, the theoretical
    /// and measured responses, and the conductivity error with a single verdict.
    /// </summary>
    public class ResistanceVerification : ProtocolTest
    {
        /// <summary>
        /// Used only for the text of the limit label; the verdict itself comes from the second
        /// resistanceError item.
        /// </summary>
        public const double ResistanceErrorLimit = 0.1;

        public ResistanceVerification(IEnumerable<ProtocolResultSummaryItem> items)
        {
            // get the data summary items I need
            var resistance = items.Where(p => p.Description.StartsWith("resistance")).ToList();
            var cellConstant = items.Where(p => p.Description.StartsWith("cellConstant")).ToList();
            var theoreticalResponse = items.Where(p => p.Description.StartsWith("theoretical")).ToList();
            var measuredResponse = items.Where(p => p.Description.StartsWith("measured")).ToList();
            // Element 0 is the error value and element 1 the value handed to ToPassFail; this
            // group has no separate limit item.
            var resistanceError = items.Where(p => p.Description.StartsWith("resistanceError")).ToList();

            var calculations = new List<ProtocolTestResult>
            {
                new ProtocolTestResult(SelvaRa.Localization.M500Resources.Summary_Resistance, Format("{0} MΩ", resistance[0].Result)),
                new ProtocolTestResult(SelvaRa.Localization.M500Resources.Summary_CellConstant, Format("{0}", cellConstant[0].Result)),
                new ProtocolTestResult(SelvaRa.Localization.M500Resources.Summary_TheoreticalResponse, Format("{0} μS/cm", theoreticalResponse[0].Result)),
                new ProtocolTestResult(SelvaRa.Localization.M500Resources.Summary_MeasuredResponse, Format("{0} μS/cm", measuredResponse[0].Result)),
            };

            var condErrorDescription = SelvaRa.Localization.M500Resources.Summary_ConductivityError;
            calculations.Add(new ProtocolTestResult(condErrorDescription, Format("{0} μS/cm", resistanceError[0].Result)));

            var overallResults = new List<ProtocolTestResult>
            {
                new ProtocolTestResult(string.Format("{0} ± {1:0.000} μS/cm", condErrorDescription, ResistanceErrorLimit), ToPassFail(resistanceError[1].Result))
            };
            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();

            ShowEquation = false;
        }
    }

    /// <summary>
    /// Robustness summary with a single relative recovery value checked against a fixed range.
    /// </summary>
    internal class RobustnessTest : ProtocolTest
    {
        /// <summary>
        /// Bounds of the recovery range, passed to NumberFormat.Percent for the label text only.
        /// </summary>
        public const decimal RecoveryLimitLow = 85.0m;
        public const decimal RecoveryLimitHigh = 115m;

        public RobustnessTest(IEnumerable<ProtocolResultSummaryItem> items)
        {
            // Element 0 is the recovery value and element 1 the value handed to ToPassFail.
            var relativeRecovery = items.Where(p => p.Description.StartsWith("relativeRecovery")).ToList();

            var calculations = new List<ProtocolTestResult>();
            var limits = new List<ProtocolTestResult>();

            var recoveryLow = NumberFormat.Percent(RecoveryLimitLow, true, "---");
            var recoveryHigh = NumberFormat.Percent(RecoveryLimitHigh, true, "---");
            var description = SelvaRa.Localization.M500Resources.Summary_RelativeRecovery;
            calculations.Add(new ProtocolTestResult(description, Format("{0} %", relativeRecovery[0].Result)));
            // The localized template takes three placeholders in order: the description, the low
            // bound and the high bound.
            limits.Add(new ProtocolTestResult(string.Format(SelvaRa.Localization.M500Resources.Summary_GreaterThanAndLessThan, description, recoveryLow, recoveryHigh), ToPassFail(relativeRecovery[1].Result)));
            
            Calculations = calculations.AsReadOnly();
            OverallResults = limits.AsReadOnly();

            ShowEquation = false;
        }
    }
}
