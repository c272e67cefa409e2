/*
 * Extension helpers that convert between DateTime, DateTimeOffset and Unix seconds, and relabel
 * DateTimes as UTC. Import keys and date converters elsewhere in this import code go through them.
 * A missing value becomes 0 seconds or null.
 */
using System;

namespace SelvaRa.Objects.Import.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// Null maps to 0, the Unix epoch, so a missing date still gives a key instead of throwing.
        /// </summary>
        public static long ToUnixTimeSeconds(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return 0;
            else
                return dateTime.Value.ToDateTimeOffset().ToUnixTimeSeconds();
        }

        public static long ToUnixTimeSeconds(this DateTime dateTime)
        {
            return dateTime.ToDateTimeOffset().ToUnixTimeSeconds();
        }

        public static long ToUnixTimeSeconds(this DateTimeOffset? dateTime)
        {
            if (!dateTime.HasValue)
                return 0;
            else
                return dateTime.Value.ToUnixTimeSeconds();
        }

        public static DateTime ToUtc(this DateTime dateTime)
        {
            // SpecifyKind keeps the ticks unchanged. For example, 10:00 local becomes 10:00 UTC,
            // not a shifted hour.
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }

        public static DateTime? ToUtc(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return null;

            return DateTime.SpecifyKind(dateTime.Value, DateTimeKind.Utc);
        }

        public static DateTimeOffset ToDateTimeOffset(this DateTime dateTime)
        {
            // The offset comes from the Kind: Utc gives +00:00, while Local or Unspecified gets
            // the machine's local offset. This is why ToUnixTimeSeconds depends on the time zone
            // for unspecified values.
            return new DateTimeOffset(dateTime);
        }

        public static DateTimeOffset? ToDateTimeOffset(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return null;

            return new DateTimeOffset(dateTime.Value);
        }
    }
}
