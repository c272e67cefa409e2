/*
 * Carries one sample's parsed measurements: TOC, RCond and TCond stay text, TC, IC and Temp are
 * decimals, and every field may be null.
 */
using System;

namespace SelvaRa.Objects.Import.M500
{
    public class M500SampleRecord
    {
        public string TOC { get; set; }

        public decimal? TC { get; set; }

        public decimal? IC { get; set; }

        public string RCond { get; set; }

        public decimal? Temp { get; set; }

        public string TCond { get; set; }

        public bool? PharmaTocPF { get; set; }

        public bool? PharmaCondPF { get; set; }

        public bool? IsResistivity { get; set; }

        public DateTimeOffset? Timestamp { get; set; }
    }
}
