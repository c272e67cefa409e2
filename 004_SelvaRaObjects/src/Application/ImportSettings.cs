/*
 * Holds the time zone id applied to imports, starting as UTC's id, and compares instances by that
 * id.
 */
using System;

namespace SelvaRa.Objects.Application
{
    public class ImportSettings
    {
        public ImportSettings()
        {
            ImportTimeZone = TimeZoneInfo.Utc.Id;
        }

        public string ImportTimeZone { get; set; }

        public override bool Equals(object obj) => obj is ImportSettings other && ImportTimeZone == other.ImportTimeZone;

        public override int GetHashCode() => 1712241439 + ImportTimeZone.GetHashCode();
    }
}
