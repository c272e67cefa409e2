/*
 * Holds one M9 protocol summary entry of up to three text values, labelled by TagId, for the
 * protocol ProtocolId points to.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9ProtocolSummary : IProtocolSummaryM9ImportRecord
    {
        public int ProtocolSummaryId { get; set; }

        public DateTimeOffset? EntryDate { get; set; }

        public int ProtocolId { get; set; }

        public int TagId { get; set; }

        public string Value1 { get; set; }

        public string Value2 { get; set; }

        public string Value3 { get; set; }

        public int Crc16 { get; set; }

        /// <summary>
        /// Joins the non-blank values with commas and skips blanks in any position. Value1 "5",
        /// Value2 " ", Value3 "7" gives "5,7"; all blank gives an empty string.
        /// </summary>
        public override string ToString()
        {
            var values = new List<string>();

            if (!string.IsNullOrWhiteSpace(Value1)) values.Add(Value1);
            if (!string.IsNullOrWhiteSpace(Value2)) values.Add(Value2);
            if (!string.IsNullOrWhiteSpace(Value3)) values.Add(Value3);

            return string.Join(",", values) ?? "";
        }
    }
}
