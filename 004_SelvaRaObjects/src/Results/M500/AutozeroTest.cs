/*
 * Summarizes an autozero protocol as pairs of new and old offset rows. The protocol's system
 * result type picks the list of variable names to report. For the two sample-conductivity types it
 * also adds a reference conductivity or resistivity calculation row. Each variable at position i
 * is then paired with the i-th "new" and the i-th "old" summary item, whose result is parsed and
 * reformatted or replaced by the fallback text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Localization;

namespace SelvaRa.Objects.Results.M500
{
    public class AutozeroTest : ProtocolTest
    {
        /// <summary>
        /// These lists are public, static and mutable, so they are shared by every instance; their
        /// order decides which summary item index each variable name is paired with.
        /// </summary>
        public static readonly List<string> TocVariables = new List<string> {"TOC"};
        public static readonly List<string> TcIcVariables = new List<string> {"TC Cell", "IC Cell",};
        public static readonly List<string> CellVariables = new List<string> {"Sample Cell"};

        public AutozeroTest(ProtocolResult protocol, IEnumerable<ProtocolResultSummaryItem> items)
        {
            var calculationResults = new List<ProtocolTestResult>();

            List<string> variables;

            // The stored id is cast straight to the enum, so any value that matches no case below
            // falls to the default branch.
            M500SystemProtocolResultType autozeroType = (M500SystemProtocolResultType) protocol.ProtocolResultExt.SystemResultTypeId.Value;
            switch (autozeroType)
            {
                case M500SystemProtocolResultType.UpwSampleConductivityAutozero:

                    // A null IsResistivity fails the == true test and takes the conductivity
                    // branch, the same row the plain sample-conductivity case produces.
                    ProtocolTestResult result = protocol.ProtocolResultExt.IsResistivity == true
                                                    ? new ProtocolTestResult(M500Resources.Summary_ReferenceResistivity, NumberFormat.Res(protocol.ProtocolResultExt?.RefCond, true, 4))
                                                    : new ProtocolTestResult(M500Resources.Summary_ReferenceConductivity, NumberFormat.CondRef(protocol.ProtocolResultExt?.RefCond, true));
                    calculationResults.Add(result);
                    variables = CellVariables;
                    break;

                case M500SystemProtocolResultType.SampleConductivityAutozero:

                    calculationResults.Add(new ProtocolTestResult(M500Resources.Summary_ReferenceConductivity, NumberFormat.CondRef(protocol.ProtocolResultExt?.RefCond, true)));
                    variables = CellVariables;
                    break;

                case M500SystemProtocolResultType.TcIcConductivityAutozero:

                    variables = TcIcVariables;
                    break;

                case M500SystemProtocolResultType.TocAutozero:

                    variables = TocVariables;
                    break;

                default:
                    // An empty list means the loop adds no offset rows, and Calculations stays
                    // empty, so the test reports nothing.
                    variables = new List<string>();
                    break;

            }

            // The i-th "new" and i-th "old" items are matched to variables[i] by position. The
            // TC/IC case, for example, needs at least two of each, with index 0 as TC Cell and
            // index 1 as IC Cell; fewer throws ArgumentOutOfRangeException.
            var newOffset = items.Where(p => p.Description.StartsWith("new")).ToList();
            var oldOffset = items.Where(p => p.Description.StartsWith("old")).ToList();

            var overallResults = new List<ProtocolTestResult>();
            for (int i = 0; i < variables.Count; i++)
            {
                var newDescription = string.Format(M500Resources.Summary_NewOffset, variables[i]);
                var newValue = FallbackValue;
                // Parsing uses the invariant culture, so stored text such as "0.0123456" is read
                // with a dot and becomes "0.01235". Null or non-numeric text makes TryParse return
                // false and leaves FallbackValue. The interpolated output uses the current
                // culture's decimal separator.
                if (double.TryParse(newOffset[i].Result, NumberStyles.Float, CultureInfo.InvariantCulture, out double newDoubleValue))
                {
                    newValue = $"{newDoubleValue:0.00000}";
                }
                overallResults.Add(new ProtocolTestResult(newDescription, newValue));

                var oldDescription = string.Format(M500Resources.Summary_OldOffset, variables[i]);
                var oldValue = FallbackValue;
                if (double.TryParse(oldOffset[i].Result, NumberStyles.Float, CultureInfo.InvariantCulture, out double oldDoubleValue))
                {
                    oldValue = $"{oldDoubleValue:0.00000}";
                }
                overallResults.Add(new ProtocolTestResult(oldDescription, oldValue));
            }

            Calculations = calculationResults.AsReadOnly();
            OverallResults = overallResults.AsReadOnly();
            ShowEquation = false;
        }
    }
}
