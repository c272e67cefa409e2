/*
 * Holds one M9 sample result from the database, with the same fields as the archive sample CSV
 * record, so both serve as ISampleM9ImportRecord. TOC, RCond and TCond stay text, while TC, IC and
 * Temp are decimals.
 */
using System;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9SampleResult : ISampleM9ImportRecord
    {
        public int SampleId { get; set; }

        public int VialId { get; set; }

        public int RepeatNum { get; set; }

        public DateTimeOffset? DateStarted { get; set; }

        public DateTimeOffset? DateCompleted { get; set; }

        public string TOC { get; set; }

        public decimal? TC { get; set; }

        public decimal? IC { get; set; }

        public string RCond { get; set; }

        public decimal? Temp { get; set; }

        public string TCond { get; set; }

        public decimal? AcidFlowRate { get; set; }

        public decimal? OxidFlowRate { get; set; }

        public int Crc16 { get; set; }
    }
}
