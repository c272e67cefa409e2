/*
 * Builds the M9 protocol summary from one M9ProtocolTest per ProtocolResultSummaries entry, with
 * pass/fail and applied/rejected labels taken from the protocol extension. For calibrations whose
 * name contains Single or Multi, a per-vial calibration table replaces the base fill.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Results
{
    /// <summary>
    /// This allows the Summary View for a Standard Result to easily display information
    /// </summary>
    public class M9ProtocolSummary : ProtocolSummary
    {
        /// <summary>
        /// Create the ProtocolSummary class based on a parent <see cref="ProtocolResult"/> object
        /// </summary>
        /// <param name="protocol">A <see cref="ProtocolResult"/> for the vials we should 
        /// base this protocol summary on</param>
        public M9ProtocolSummary(ProtocolResult protocol, bool isForReport)
            : base(protocol, isForReport)
        {
        }

        protected override void FillSystemProtocol(ProtocolResult protocol)
        {
            var isCalType = this.ProtocolType == ProtocolType.Calibration;
            ShowTestName = true;
            // Tests follow the order of ProtocolResultSummaries and are built with this summary's
            // AnalyzerType.
            Tests = protocol.ProtocolResultSummaries.Select(
                    p => new M9ProtocolTest(AnalyzerType, p)).ToList().AsReadOnly();

            var applied = protocol.ProtocolResultExt?.Applied;
            var passed = protocol.ProtocolResultExt?.Passed;
            // Each label is shown only when its value is present, so a missing ProtocolResultExt
            // leaves both null and hidden; calibration protocols use the calibration wording for
            // both labels.
            ShowPassFailResult = passed.HasValue;
            PassFail = isCalType ? passed.CalibrationPassFail() : passed.PassFail();
            ShowAppliedResult = applied.HasValue;
            AppliedRejected = isCalType ? applied.CalibrationAppliedRejected() : applied.AppliedRejected();

            // Only calibration names containing Single or Multi skip the base fill; other
            // calibrations and every non-calibration protocol still reach it.
            if (isCalType && (ProtocolName.Contains("Single") || ProtocolName.Contains("Multi")))
            {
                FillM9Calibration(protocol);
            }
            else
            {
                base.FillSystemProtocol(protocol);
            }
        }

        /// <summary>
        /// Hides the test name set earlier, adds one row per vial in VialResults order, and hides
        /// the row pass/fail column for names containing "Multipoint".
        /// </summary>
        private void FillM9Calibration(ProtocolResult protocol)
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
