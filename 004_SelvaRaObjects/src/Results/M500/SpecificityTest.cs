/*
 * Produces recovery rows for methanol, nicotinamide and KHP. In each group the first item is the
 * recovery percentage and the second decides pass or fail, and all three labels show the same
 * range built from the two limit fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results.M500
{
    class SpecificityTest : ProtocolTest
    {
        /// <summary>
        /// These fields are set before the constructor body runs and are read only there, so
        /// assigning them after construction does not alter rows already built. They shape only the
        /// label text, never the verdict.
        /// </summary>
        public decimal RecoveryLimitLow = 85.0m;
        public decimal RecoveryLimitHigh = 115.0m;

        public SpecificityTest(IEnumerable<ProtocolResultSummaryItem> items)
        {
            // Each group needs at least two items; a shorter group throws on indexing.
            var methanol = items.Where(p => p.Description.StartsWith("Methanol")).ToList();
            var nicotinamide = items.Where(p => p.Description.StartsWith("Nicotinamide")).ToList();
            var khp = items.Where(p => p.Description.StartsWith("KHP")).ToList();
            var calculations = new List<ProtocolTestResult>();
            var overallResults = new List<ProtocolTestResult>();

            // Both limits are formatted once and shared by all three checks.
            var limitLow = NumberFormat.Percent(RecoveryLimitLow, true, "---");
            var limitHigh = NumberFormat.Percent(RecoveryLimitHigh, true, "---");

            var type = Localization.M500Resources.Summary_MethanolRecovery;
            calculations.Add(new ProtocolTestResult(type, Format("{0} %", methanol[0].Result)));
            overallResults.Add(new ProtocolTestResult(
                Format(Localization.M500Resources.Summary_GreaterThanAndLessThan, type, limitLow, limitHigh), ToPassFail(methanol[1].Result)));

            type = Localization.M500Resources.Summary_NicotinamideRecovery;
            calculations.Add(new ProtocolTestResult(type, Format("{0} %", nicotinamide[0].Result)));
            overallResults.Add(new ProtocolTestResult(
                Format(Localization.M500Resources.Summary_GreaterThanAndLessThan, type, limitLow, limitHigh), ToPassFail(nicotinamide[1].Result)));

            type = Localization.M500Resources.Summary_KhpRecovery;
            calculations.Add(new ProtocolTestResult(type, Format("{0} %", khp[0].Result)));
            overallResults.Add(new ProtocolTestResult(
                Format(Localization.M500Resources.Summary_GreaterThanAndLessThan, type, limitLow, limitHigh), ToPassFail(khp[1].Result)));
            Calculations = calculations.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();

            ShowEquation = false;
        }
    }
}
