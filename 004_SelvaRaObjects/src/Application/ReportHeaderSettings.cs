/*
 * Holds the company name, three header lines, operator name and a logo image for report headers,
 * compared by value except for the logo.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Application
{
    public class ReportHeaderSettings
    {
        public string CompanyName { get; set; }
        public string Header1 { get; set; }
        public string Header2 { get; set; }
        public string Header3 { get; set; }
        public string OperatorName { get; set; }
        /// <summary>
        /// The logo bytes are left out of JSON, so a JSON round trip leaves this null.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public byte[] CompanyLogo { get; set; }

        /// <summary>
        /// The logo is compared by reference, so two arrays holding the same bytes are unequal. The
        /// byte[] hash in GetHashCode is reference-based too, which keeps the two methods
        /// consistent.
        /// </summary>
        public override bool Equals(object obj) =>
            obj is ReportHeaderSettings other && CompanyName == other.CompanyName && Header1 == other.Header1
            && Header2 == other.Header2 && Header3 == other.Header3 && OperatorName == other.OperatorName
            && CompanyLogo == other.CompanyLogo;

        public override int GetHashCode() => (((((unchecked(-504781401 * -1521134295)
            + EqualityComparer<string>.Default.GetHashCode(CompanyName)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(Header1)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(Header2)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(Header3)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(OperatorName)) * -1521134295
            + EqualityComparer<byte[]>.Default.GetHashCode(CompanyLogo);
    }
}
