namespace SelvaRa.Library.Extensions
{
    using System;

    public static class DateExtensions
    {
        /// <summary>
        /// Rounds to the given number of decimals of a second (0 to 7), halves away from zero,
        /// keeping the offset. For example 10:00:00.5 with 0 decimals gives 10:00:01.
        /// </summary>
        public static DateTimeOffset RoundTimestamp(this DateTimeOffset value, int decimals = 0)
        {
            var unit = (long)Math.Pow(10, 7 - decimals);
            var ticks = (value.Ticks + unit / 2) / unit * unit;
            return new DateTimeOffset(ticks, value.Offset);
        }
    }
}
