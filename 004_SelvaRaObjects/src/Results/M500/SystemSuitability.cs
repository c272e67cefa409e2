/*
 * Builds system suitability rows for a reagent water blank, a limit response and a response
 * efficiency. The RW group's first item is its TOC value and its second is the pass/fail flag. The
 * Limit group contributes only a value row, and the Response group a value plus a pass/fail row
 * labelled with the range from the constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results.M500
{
    public class SystemSuitability : ProtocolTest
    {
        /// <summary>
        /// The constants feed only label text; pass or fail is taken from the summary items.
        /// </summary>
        public const decimal RwLimit = 100M;
        public const decimal ResponseLimitLow = 85m;
        public const decimal ResponseLimitHigh = 115m;

        public SystemSuitability(IEnumerable<ProtocolResultSummaryItem> items)
        {
            // The RW and Response groups need at least two items and the Limit group at least one;
            // fewer throws when indexed.
            var rwItems = items.Where(p => p.Description.StartsWith("RW")).ToList();
            var limitItems = items.Where(p => p.Description.StartsWith("Limit")).ToList();
            var responseItems = items.Where(p => p.Description.StartsWith("Response")).ToList();
            var calculations = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            var type = string.Format(Localization.M500Resources.Summary_TypeToc, "Rw Blank");
            calculations.Add(new ProtocolTestResult(type, Format("{0} ppb", rwItems[0].Result)));
            overallResults.Add(new ProtocolTestResult($"{type} ≤ {NumberFormat.Concentration(RwLimit, true, "---")}", ToPassFail(rwItems[1].Result)));

            calculations.Add(new ProtocolTestResult(Localization.M500Resources.Summary_LimitResponse, Format("{0} ppb", limitItems[0].Result)));
            var responseType = Localization.M500Resources.Summary_ResponseEfficiency;
            // The response efficiency is shown without a unit, unlike the ppb rows above it.
            calculations.Add(new ProtocolTestResult(responseType, Format("{0}", responseItems[0].Result)));
            var limit = string.Format(Localization.M500Resources.Summary_GreaterThanAndLessThan, responseType, NumberFormat.Percent(ResponseLimitLow, true, "---"), NumberFormat.Percent(ResponseLimitHigh, true, "---"));
            overallResults.Add(new ProtocolTestResult(limit, ToPassFail(responseItems[1].Result)));

            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
