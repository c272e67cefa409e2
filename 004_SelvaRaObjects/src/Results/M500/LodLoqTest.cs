/*
 * Reports the first LOD and the first LOQ summary results in ppb as calculation rows, with no
 * overall results.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Results.M500
{
    public class LodLoqTest : ProtocolTest
    {
        public LodLoqTest(IEnumerable<ProtocolResultSummaryItem> items)
        {
            // Each list needs at least one matching item; any further matches are ignored.
            var lodItems = items.Where(p => p.Description.StartsWith("LOD")).ToList();
            var loqItems = items.Where(p => p.Description.StartsWith("LOQ")).ToList();

            var calculationResults = new List<ProtocolTestResult>();

            calculationResults.Add(new ProtocolTestResult(M500Resources.Summary_Lod, Format("{0} ppb", lodItems[0].Result)));
            calculationResults.Add(new ProtocolTestResult(M500Resources.Summary_Loq, Format("{0} ppb", loqItems[0].Result)));

            Calculations = calculationResults.AsReadOnly();
            // OverallResults keeps the empty list set by the base constructor, so
            // HasOverallResults is false.
            ShowEquation = false;
        }
    }
}
