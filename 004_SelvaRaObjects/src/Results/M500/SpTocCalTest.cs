/*
 * Builds TOC calibration summary rows: RSD checks for the IC and TC blank readings and for the TOC
 * standard, the percent change in the IC and TC slopes, and, for the SpTocCalibration result type
 * only, the reagent water TOC. Every group is read as a triple of measured value, limit text for
 * the label and pass/fail flag, so each group that is used needs at least three items. Sample
 * names in the labels come from vial results by position: the first vial for IC and TC, the third
 * for the TOC standard and the second for reagent water.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Results.M500
{
    public class SpTocCalTest : ProtocolTest
    {
        public SpTocCalTest(ProtocolResult protocol, IEnumerable<ProtocolResultSummaryItem> items)
        {
            // Only the 4-vial type (the single-point calibration, whose vial set may hold the
            // full calibration set) adds the reagent water row, and only then are rwTOC items
            // required.
            bool Is4Vial = (protocol.ProtocolResultExt.SystemResultTypeId == (int)M500SystemProtocolResultType.SpTocCalibration);
            var icItems = items.Where(p => p.Description.StartsWith("Blank1IC")).ToList();
            var tcItems = items.Where(p => p.Description.StartsWith("Blank1TC")).ToList();
            var tocItems = items.Where(p => p.Description.StartsWith("TOC1500")).ToList();
            var icSlopeItems = items.Where(p => p.Description.StartsWith("deltaIC")).ToList();
            var tcSlopeItems = items.Where(p => p.Description.StartsWith("deltaTC")).ToList();
            var regressionItems = items.Where(p => p.Description.StartsWith("regression")).ToList();
            var rSquaredItems = items.Where(p => p.Description.StartsWith("rSquared")).ToList();
            var typeItems = items.Where(p => p.Description.StartsWith("rwTOC")).ToList();
            var calculations = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            // ElementAt throws if the protocol has fewer vials than the index asked for. At least
            // three vial results are needed, even when the reagent water row is skipped, because
            // the TOC standard always reads the third.
            var results = protocol.VialResults;

            // ReSharper disable once UseStringInterpolation (leave this as a string html report will assert)
            var sampleDescription = string.Format(Localization.M500Resources.Summary_IcRsd, results.ElementAt(0).SampleName);
            calculations.Add(new ProtocolTestResult(sampleDescription, Format("{0} %", icItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", sampleDescription, icItems[1].Result), ToPassFail(icItems[2].Result)));

            sampleDescription = string.Format(Localization.M500Resources.Summary_TcRsd, results.ElementAt(0).SampleName);
            calculations.Add(new ProtocolTestResult(sampleDescription, Format("{0} %", tcItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", sampleDescription, tcItems[1].Result), ToPassFail(tcItems[2].Result)));

            // The TOC standard uses the generic RSD label rather than the IC/TC-specific ones, and
            // takes its name from the third vial.
            sampleDescription = string.Format(Localization.M500Resources.Summary_TypeRsd, results.ElementAt(2).SampleName);
            calculations.Add(new ProtocolTestResult(sampleDescription, Format("{0} %", tocItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(Format("{0} ≤ {1} %", sampleDescription, tocItems[1].Result), ToPassFail(tocItems[2].Result)));

            // Slope-change labels put ± before the limit text, where the RSD rows above use ≤. The
            // limit still comes from the second item of the group.
            var description = Localization.M500Resources.Summary_ChangeInIcSlope;
            calculations.Add(new ProtocolTestResult(description, Format("{0} %", icSlopeItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(Format("{0} ± {1} %", description, icSlopeItems[1].Result), ToPassFail(icSlopeItems[2].Result)));

            description = Localization.M500Resources.Summary_ChangeInTcSlope;
            calculations.Add(new ProtocolTestResult(description, Format("{0} %", tcSlopeItems[0].Result)));
            overallResults.Add(new ProtocolTestResult(Format("{0} ± {1} %", description, tcSlopeItems[1].Result), ToPassFail(tcSlopeItems[2].Result)));

            // When the type differs, typeItems may be empty without harm, since it is indexed only
            // inside this block.
            if (Is4Vial)
            {
                // ReSharper disable once UseStringInterpolation (leave this as a string html report will assert)
                sampleDescription = string.Format(Localization.M500Resources.Summary_TypeToc, results.ElementAt(1).SampleName);
                calculations.Add(new ProtocolTestResult(sampleDescription, Format("{0} ppb", typeItems[0].Result)));
                overallResults.Add(new ProtocolTestResult(Format("{0} ≤ {1} ppb", sampleDescription, typeItems[1].Result), ToPassFail(typeItems[2].Result)));
            }

            // Calculation and result rows stay in step, one pair per check, in the order they were
            // added.
            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
