/*
 * Holds small FHRL result and sample-row records. FHRLResult can merge its value and result into
 * one display string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Import.FHRL
{
    public class FHRLResult
    {
        public string Description { get; set; }
        public string Value { get; set; }
        public string Result { get; set; }
        /// <summary>
        /// Blank parts are skipped and the rest are joined with a comma. For example, Value "5.2"
        /// with Result "Pass" gives "5.2,Pass", Result alone gives "Pass", and both blank gives an
        /// empty string.
        /// </summary>
        public string ValueResultString
        {
            get
            {
                List<string> strings = new List<string>();

                if (!string.IsNullOrWhiteSpace(Value))
                    strings.Add(Value);

                if (!string.IsNullOrWhiteSpace(Result))
                    strings.Add(Result);

                return string.Join(",", strings);
            }
        }
    }

    public class FHRLSampleRecord
    {
        public int VialId { get; set; }
        public int RepeatNum { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
        public bool IsReject { get; set; }
        /// <summary>
        /// TOC and TCond are kept as text, while IC and TC are parsed decimals.
        /// </summary>
        public string TOC { get; set; }
        public decimal? IC { get; set; }
        public decimal? TC { get; set; }
        public string TCond { get; set; }
    }
}
