/*
 * Stores one repeat measurement of a vial: repeat number and validity, start and end times,
 * measured TOC, TC, IC, conductivity and temperature values, and acid and oxidizer rates. Every
 * measurement is nullable. The two offset times are rebuilt from the stored dates with TimeZone on
 * each read, and TimeZone is set on the result itself, not read from its RunVial.
 */
using SelvaRa.Library.Data.Format;
using System;

namespace SelvaRa.Objects.DataPro
{
    public class RunVialResult
    {
        public int RunVialResult_ID { get; set; }

        public int RunVial_ID { get; set; }

        public Nullable<bool> RunValid { get; set; }

        public Nullable<int> RepeatNumber { get; set; }

        public Nullable<System.DateTime> StartedDate { get; set; }

        public Nullable<System.DateTime> CompletedDate { get; set; }

        public Nullable<decimal> TOC { get; set; }

        public Nullable<decimal> TC { get; set; }

        public Nullable<decimal> IC { get; set; }

        public Nullable<decimal> SampleConductivity { get; set; }

        public Nullable<decimal> SampleTemp { get; set; }

        public Nullable<decimal> TempCorrectedConductivity { get; set; }

        public Nullable<decimal> AcidRate { get; set; }

        public Nullable<decimal> OxidizerRate { get; set; }

        public virtual RunVial RunVial { get; set; }

        public TimeZoneInfo TimeZone { get; set; }

        public DateTimeOffset? StartedDateOffset => UtcParser.RebuildTimestampWithOffset(StartedDate, TimeZone);

        public DateTimeOffset? CompletedDateOffset => UtcParser.RebuildTimestampWithOffset(CompletedDate, TimeZone);

    }
}
