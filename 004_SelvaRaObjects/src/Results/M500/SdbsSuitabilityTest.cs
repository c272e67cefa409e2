/*
 * Builds the display rows for an SDBS suitability summary from flat summary items, grouped by the
 * prefix of their Description. In each group the first item is the measured value placed in
 * Calculations, and the second is turned into a pass/fail entry in OverallResults, whose label
 * shows a limit taken from this class's constants. The Rw blank and blank-corrected TOC groups
 * must each hold at least two items, or indexing throws. The temperature, conductivity
 * percent-difference and RSD groups are added only when they hold exactly two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results.M500
{
    public class SdbsSuitabilityTest : ProtocolTest
    {
        /// <summary>
        /// These limits only build label text. Whether a row passes comes solely from the matching
        /// summary item, so changing a constant changes the wording and not the verdict.
        /// </summary>
        public const decimal RwUpperLimit = 250;
        public const decimal CorrectedLowerLimit = 450;
        public const decimal TempLimitLow = 15;
        public const decimal TempLimitHigh = 30;
        public const decimal PercentDiffLimit = 5.00M;
        public const decimal RsdLimit = 2.00M;

        public SdbsSuitabilityTest(IEnumerable<ProtocolResultSummaryItem> items)
        {
            // Each list keeps the input order, and any item whose Description starts with the
            // prefix is taken, so a longer name sharing the prefix falls into the same group. A
            // null Description throws here.
            var rwItems = items.Where(p => p.Description.StartsWith("blankTOC")).ToList();
            var correctedItems = items.Where(p => p.Description.StartsWith("SDBSBlankCorrTOC")).ToList();
            var tempItems = items.Where(p => p.Description.StartsWith("sampleTemp")).ToList();
            var pdItems = items.Where(p => p.Description.StartsWith("condDiff")).ToList();
            var rsdItems = items.Where(p => p.Description.StartsWith("condRSD")).ToList();
            var calculations = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            var type = string.Format(Localization.M500Resources.Summary_TypeToc, "Rw Blank");
            calculations.Add(new ProtocolTestResult(type, Format("{0} ppb", rwItems[0].Result)));
            overallResults.Add(new ProtocolTestResult($"{type} ≤ {NumberFormat.TocNoLod(RwUpperLimit, true, "---")}", ToPassFail(rwItems[1].Result)));

            var corrected = string.Format(Localization.M500Resources.Summary_TypeToc, "500 ppb");
            var difference = string.Format(Localization.M500Resources.Summary_TypeBlankCorrected, corrected);
            calculations.Add(new ProtocolTestResult(difference, Format("{0} ppb", correctedItems[0].Result)));
            overallResults.Add(new ProtocolTestResult($"{difference} ≥ {NumberFormat.TocNoLod(CorrectedLowerLimit, true, "---")}", ToPassFail(correctedItems[1].Result)));

            // A temperature group of any size other than two, including an empty one, silently
            // omits both the value row and its pass/fail row.
            if (tempItems.Count == 2)
            {
                var sampleTemp = Localization.M500Resources.Summary_SampleTemperature;
                calculations.Add(new ProtocolTestResult(sampleTemp, Format("{0} °C", tempItems[0].Result)));
                var rangeTempLimit = string.Format(Localization.M500Resources.Summary_GreaterThanAndLessThan, sampleTemp, NumberFormat.Temperature(TempLimitLow, true, "---"), NumberFormat.Temperature(TempLimitHigh, true, "---"));
                overallResults.Add(new ProtocolTestResult(rangeTempLimit, ToPassFail(tempItems[1].Result)));
            }

            if (pdItems.Count == 2)
            {
                var pdcond = string.Format(Localization.M500Resources.Summary_TypePercentDiff, Localization.M500Resources.Summary_Conductivity);
                calculations.Add(new ProtocolTestResult(pdcond, Format("{0} %", pdItems[0].Result)));
                overallResults.Add(new ProtocolTestResult($"{pdcond} ± {NumberFormat.Percent(PercentDiffLimit, true, "---")}", ToPassFail(pdItems[1].Result)));
            }

            if (rsdItems.Count == 2)
            {
                var rsdCond = string.Format(Localization.M500Resources.Summary_TypeRsd, Localization.M500Resources.Summary_Conductivity);
                calculations.Add(new ProtocolTestResult(rsdCond, Format("{0} %", rsdItems[0].Result)));
                overallResults.Add(new ProtocolTestResult(Format("{0} < {1}", rsdCond, NumberFormat.Percent(RsdLimit, true, "---")), ToPassFail(rsdItems[1].Result)));
            }

            // Rows appear in the order they were added, so the optional rows always follow the two
            // TOC rows.
            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
