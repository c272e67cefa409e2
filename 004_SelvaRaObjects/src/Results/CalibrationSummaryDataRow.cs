/*
 * Turns one vial result into display strings for a calibration summary row. Each numeric field is
 * formatted through NumberFormat and the pass state through StringFormat. Blank samples get no
 * percent difference or expected value.
 */
using System;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Results
{
    public class CalibrationSummaryDataRow
    {
        private readonly SampleType _sampleType;

        public string SampleName { get; }
        public string Average { get; }
        public string PercentDiff { get; }
        public string StdDev { get; }
        public string Rsd { get; }
        public string Expected { get; }
        public string Adjusted { get; }
        public string PassFail { get; }

        public CalibrationSummaryDataRow( VialResult vial )
        {
            // A missing sample type id becomes 0 before the cast.
            this._sampleType = (SampleType) ( vial.SampleTypeId ?? 0 );
            this.SampleName = vial.SampleName;
            
            decimal? diff = null;
            decimal? exp = null;

            // A vial of Unknown type falls back to a case-sensitive name check, so an Unknown vial
            // named "Blank 2" counts as blank, but one named "blank 2" does not.
            var isBlank = this._sampleType == SampleType.Blank || (this._sampleType == SampleType.Unknown && vial.SampleName.Contains( "Blank" ));
            var isToc = this._sampleType.IsTocType() || (this._sampleType == SampleType.Unknown && vial.SampleName.Contains( "TOC" ));
            // For blank samples, diff and exp stay null, and those nulls are what Percent and
            // VialExpOrAdj receive.
            if( !isBlank )
            {
                diff = vial.PercentDiff;
                exp = vial.Expected;
            }

            this.Average = NumberFormat.VialAverage( vial );
            this.StdDev = NumberFormat.VialStdDev( vial );
            this.Rsd = NumberFormat.VialRsd( vial );
            this.PercentDiff = NumberFormat.Percent( diff );
            this.Expected = NumberFormat.VialExpOrAdj( vial, exp );
            this.Adjusted = NumberFormat.VialExpOrAdj( vial, vial.Adjusted );
            this.PassFail = StringFormat.PassFail( vial.Passed );
        }
    }
}
