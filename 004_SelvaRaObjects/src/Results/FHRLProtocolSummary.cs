/*
 * Builds the FHRL protocol summary, with FillSystemProtocol choosing one of three paths. An SDBS
 * Suitability protocol gets one fixed test before the base fill. A calibration whose name contains
 * Single or Multi gets a per-vial calibration table and a calibration pass/fail. Everything else
 * goes straight to the base fill.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Results
{
    public class FHRLProtocolSummary : ProtocolSummary
    {

        /// <summary>
        /// Create the ProtocolSummary class for FHRL based on a parent <see cref="ProtocolResult"/> object
        /// </summary>
        /// <param name="protocol">A <see cref="ProtocolResult"/> for the vials we should 
        /// base this protocol summary on</param>
        public FHRLProtocolSummary(ProtocolResult protocol, bool isForReport = false) : base(protocol, isForReport) { }

        protected override void FillSystemProtocol(ProtocolResult protocol)
        {
            // Matched against the exact protocol Name; this path keeps ShowTestName on and still
            // runs the base fill afterwards.
            if (protocol.Name == "SDBS Suitability")
            {
                var SDBSSuitability = new FHRLProtocolTest("JP Protocol");
                Tests = new List<ProtocolTest> { SDBSSuitability };
                ShowTestName = true;
                base.FillSystemProtocol(protocol);
            }
            else
            {
                var isCalType = ProtocolType == ProtocolType.Calibration;
                if (isCalType && (ProtocolName.Contains("Single") || ProtocolName.Contains("Multi")))
                {
                    var calPassed = protocol.ProtocolResultExt?.Passed;
                    var FHRLCalibration = new FHRLProtocolTest(ProtocolName);
                    Tests = new List<ProtocolTest> { FHRLCalibration };
                    ShowTestName = true;
                    // FillFHRLCalibration switches ShowTestName back off, so the true set just
                    // above does not last.
                    FillFHRLCalibration(protocol);

                    ShowPassFailResult = true; 
                    // isCalType is already true inside this branch, so CalibrationPassFail is the
                    // call that sets PassFail.
                    PassFail = isCalType ? calPassed.CalibrationPassFail() : calPassed.PassFail();


                }
                else
                {
                    base.FillSystemProtocol(protocol);
                }
            }
        }

        /// <summary>
        /// Adds one CalibrationSummaryDataRow per vial in VialResults order, and hides the per-row
        /// pass/fail column when the name contains "Multipoint".
        /// </summary>
        private void FillFHRLCalibration(ProtocolResult protocol)
        {
            ShowProtocolName = true;
            ShowTestName = false;

            var resultDataSource = new List<CalibrationSummaryDataRow>();
            foreach (var vial in protocol.VialResults)
            {
                resultDataSource.Add(new CalibrationSummaryDataRow(vial));
            }

            CalibrationResults = resultDataSource.AsReadOnly();

            ShowCalibrationResults = true;
            ShowCalibrationRowPassFailColumn = !protocol.Name.Contains("Multipoint");
        }
    }
}
