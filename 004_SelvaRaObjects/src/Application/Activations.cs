/*
 * Keeps a customer name, creation time, server install type, analyzer count and feature list, and
 * compares two records by value. Copies get their own feature list. Equality and hashing both
 * ignore the order of features, so a record and a copy with reordered features stay equal and hash
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Objects.Application
{
    public class Activations
    {
        [Newtonsoft.Json.JsonProperty]
        public const int FormatVersion = 1;

        public Activations()
        {
            CreationDate = DateTimeOffset.Now;
            Features = new List<SoftwareFeature>();
        }

        public Activations(Activations template)
        {
            Customer = template.Customer;
            CreationDate = template.CreationDate;
            ServerType = template.ServerType;
            Analyzers = template.Analyzers;
            // ToList gives the copy its own list, so adding or removing features on one record
            // leaves the other unchanged.
            Features = template.Features.ToList();
        }

        public Activations Copy() => new Activations(this);

        public string Customer { get; set; }
        public DateTimeOffset CreationDate { get; set; }
        public ServerInstallType ServerType { get; set; }
        public uint Analyzers { get; set; }
        public List<SoftwareFeature> Features { get; set; }

        public override bool Equals(object obj)
        {
            if (this == obj)
                return true;

            // DateTimeOffset equality compares instants, so 10:00 at +01:00 equals 09:00 at
            // +00:00. Features are sorted before comparing, so [B, A] matches [A, B], but
            // duplicates count: [A, A, B] does not match [A, B].
            return obj is Activations other &&
                other.Customer == Customer &&
                other.CreationDate == CreationDate &&
                other.ServerType == ServerType &&
                other.Analyzers == Analyzers &&
                other.Features.OrderBy(p => p).SequenceEqual(Features.OrderBy(p => p));
        }

        public override int GetHashCode()
        {
            var hashCode = -1874706715;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Customer);
            hashCode = hashCode * -1521134295 + CreationDate.GetHashCode();
            hashCode = hashCode * -1521134295 + ServerType.GetHashCode();
            hashCode = hashCode * -1521134295 + Analyzers.GetHashCode();
            if (Features != null)
            {
                // Sorting before folding keeps the hash equal for records that Equals treats as
                // equal despite a different feature order.
                var ordered = Features.OrderBy(p => p);
                foreach (var feature in ordered)
                    hashCode = hashCode * -1521134295 + feature.GetHashCode();
            }
            else
            {
                hashCode *= -1521134295;
            }
            return hashCode;
        }
    }
}
