/*
 * Holds one measured sample of a vial, tied to a VialResult and to report items and reports: TOC,
 * TC, IC, conductivity, temperature and resistivity values, reject and pass/fail flags, and a
 * timestamp. Fill copies a subset of these values from a RunVialResult.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class SampleResult : ObjectBase, ICrcRecord
    {
        public void Fill(SelvaRa.Objects.DataPro.RunVialResult runVialResult)
        {
            // A sample temperature of exactly 0 makes RCond, Temp and TCond null. A null
            // temperature leaves the flag false, so the conductivities are still copied. For
            // SampleTemp 0 all three end null; for 25.0 all three are copied.
            var shouldZeroRCondAndTCond = runVialResult.SampleTemp != null && runVialResult.SampleTemp.Value == 0M;

            // Reject is the inverse of the run's validity flag.
            IsReject = !runVialResult.RunValid;
            RepeatNum = runVialResult.RepeatNumber;
            TOC = runVialResult.TOC;
            TC = runVialResult.TC;
            IC = runVialResult.IC;
            RCond = shouldZeroRCondAndTCond ? default(decimal?) : runVialResult.SampleConductivity;
            Temp = shouldZeroRCondAndTCond ? default(decimal?) : runVialResult.SampleTemp;
            TCond = shouldZeroRCondAndTCond ? default(decimal?) : runVialResult.TempCorrectedConductivity;

            //Other fields not filled from vial result
            Timestamp = runVialResult.CompletedDateOffset ?? default(DateTimeOffset);
        }

        public SampleResult()
        {
            // Both report collections start empty, so a new sample can be added to reports without
            // a null check.
            this.SampleResultReportItems = new HashSet<SampleResultReportItem>();
            this.SampleResultReports = new HashSet<SampleResultReport>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { this.SampleResultId };
        }

        /// <summary>
        /// A zero id marks a sample not yet keyed.
        /// </summary>
        public override bool IsNew => this.SampleResultId == 0;

        public long SampleResultId { get; set; }
        public long VialResultId { get; set; }
        public bool? IsReject { get; set; }
        public int? RepeatNum { get; set; }
        public decimal? TOC { get; set; }
        public decimal? TC { get; set; }
        public decimal? IC { get; set; }
        public decimal? RCond { get; set; }
        public decimal? Temp { get; set; }
        public decimal? TCond { get; set; }
        public short LimitFlags { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public bool? PharmaTocPF { get; set; }
        public bool? PharmaCondPF { get; set; }
        public bool? IsResistivity { get; set; }
        public decimal? Res { get; set; }
        public decimal? TRes { get; set; }
        public int? Crc { get; set; }

        public virtual VialResult VialResult { get; set; }

        public virtual ICollection<SampleResultReportItem> SampleResultReportItems { get; set; }
        public virtual ICollection<SampleResultReport> SampleResultReports { get; set; }
    }
}
