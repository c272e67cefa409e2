/*
 * Builds the M500 protocol summary by mapping the protocol's SystemResultTypeId to one dedicated
 * ProtocolTest subclass. Each class is fed the protocol's summary items, and several calibration
 * and autozero types also receive the protocol itself. Types with no dedicated class fall back to
 * the base FillSystemProtocol. After dispatch the test list is published, an applied/rejected
 * label is added when a completion status is present, and the pass/fail line is turned off.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Data.Extensions;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Results.M500;
using System.Collections.Generic;

namespace SelvaRa.Objects.Results
{
    public class M500ProtocolSummary : ProtocolSummary
    {
        /// <summary>
        /// Create the ProtocolSummary class for M500 based on a parent <see cref="ProtocolResult"/> object
        /// </summary>
        /// <param name="protocol">A <see cref="ProtocolResult"/> for the vials we should 
        /// base this protocol summary on</param>
        public M500ProtocolSummary(ProtocolResult protocol, bool isForReport)
            : base(protocol, isForReport)
        {
        }

        protected override void FillSystemProtocol(ProtocolResult protocol)
        {
            var tests = new List<ProtocolTest>();
            
            // Display flags are set before dispatch: the protocol name is shown while raw and
            // calibration results are hidden.
            ShowProtocolName = true;
            ShowRawResults = false;
            ShowCalibrationResults = false;

            ProtocolTest test = null;
            // SystemResultTypeId is read straight off ProtocolResultExt, so that extension has to
            // be present when this runs.
            switch ((M500SystemProtocolResultType)protocol.ProtocolResultExt.SystemResultTypeId)
            {
                case M500SystemProtocolResultType.SampleConductivityVerification:
                    test = new CondVerification(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.SystemSuitability:
                    test = new SystemSuitability(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.Robustness:
                    test = new RobustnessTest(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.Specificity:
                    test = new SpecificityTest(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.TocLinearity:
                    test = new TocLinearityTest(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.SpSampleConductivityCalibration:
                    test = new SpCondCalTest(protocol, protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.CellCalibrationVerification:
                    test = new CellCalVerTest(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.ConductivityLinearity:
                    test = new CondLinearityTest(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.MpConductivityCalibration:
                    test = new MpCondCalTest(protocol, protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.MpTocCalibration:
                    test = new MpTocCalTest(protocol, protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.OnlineTocLodLoq:
                    test = new LodLoqTest(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.ResistanceVerification:
                    test = new ResistanceVerification(protocol.ProtocolResultSummaryItems);
                    break;

                // All four autozero variants share AutozeroTest, which also receives the protocol.
                case M500SystemProtocolResultType.TocAutozero:
                case M500SystemProtocolResultType.TcIcConductivityAutozero:
                case M500SystemProtocolResultType.SampleConductivityAutozero:
                case M500SystemProtocolResultType.UpwSampleConductivityAutozero:
                    test = new AutozeroTest(protocol, protocol.ProtocolResultSummaryItems);
                    break;

                // Low-level and standard accuracy/precision use the same class and differ only by
                // the boolean flag passed in.
                case M500SystemProtocolResultType.LowLevelAccuracyPrecision:
                    test = new AccPrecVerification(protocol.ProtocolResultSummaryItems, true);
                    break;

                case M500SystemProtocolResultType.AccuracyPrecision:
                    test = new AccPrecVerification(protocol.ProtocolResultSummaryItems, false);
                    break;

                // Both SDBS suitability variants, with or without conductivity, map to the same
                // test class.
                case M500SystemProtocolResultType.SdbsSuitability:
                case M500SystemProtocolResultType.SdbsSuitabilityWithConductivity:
                    test = new SdbsSuitabilityTest(protocol.ProtocolResultSummaryItems);
                    break;

                case M500SystemProtocolResultType.SpTocCalibration:
                case M500SystemProtocolResultType.LowLevelSpTocCalibration:
                   test = new SpTocCalTest(protocol, protocol.ProtocolResultSummaryItems);
                    break;

                // Not processed by new code and will still be handled by default case
                case M500SystemProtocolResultType.TocRecovery:
                case M500SystemProtocolResultType.StabilityDrift:
                case M500SystemProtocolResultType.InitialOrPeriodicResistanceSdbsFilter:
                // The listed types and any unknown value leave test null and are sent to the base
                // fill.
                default:
                    test = null; // Handled below as it was before by "FillSystemProtocol"
                    // Not processed by protocol and will still be handled by default case
                    // ConductivitySpikeRecovery
                    // MpRoutineCalibration
                    break;
            }

            // Exactly one test is added when a dedicated class matched.
            if (test != null)
            {
                tests.Add(test);
            }
            else // Handles all cases that are not intercepted above
            {
                base.FillSystemProtocol(protocol);
            }
            
            // Runs on both paths; after the base fill the local list is still empty, so Tests ends
            // up empty there.
            Tests = tests.AsReadOnly();

            // The status must be a short and is then matched as M500CompletionStatus, whose name
            // becomes the AppliedRejected text; when it is null nothing here changes and
            // ShowAppliedResult keeps its earlier value.
            if (protocol?.ProtocolResultExt?.CompletionStatusId is short completionStatus && ((M500CompletionStatus?)completionStatus is M500CompletionStatus status))
            {
                ShowAppliedResult = true;
                AppliedRejected = status.GetName();
            }

            // For M500 we don't show this as it is shown elsewhere
            ShowPassFailResult = false;
        }
    }
}
