/*
 * Turns dates, times, timestamps and UTC offsets into display strings, and parses loose time input
 * back into a TimeSpan. Each formatting method reads ActiveSettings.Instance at call time to build
 * a .NET custom format string: the date part comes from a FormatStringAttribute on the chosen
 * DateFormatType, and the time part comes from the clock type plus the seconds and offset flags.
 * Values are first passed through ConvertToDisplayType and then formatted with that string. A null
 * value, or for dates and timestamps DateTime/DateTimeOffset MinValue or MaxValue, gives the
 * caller's fallback text instead.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Attributes;
using SelvaRa.Objects.Data.Constants;
using System;
using System.Text.RegularExpressions;

namespace SelvaRa.Objects.Formatting
{
    public class DateFormatter : Notifier
    {
        /// <summary>
        /// Single shared instance. The constructor is private, so all instance access goes through
        /// here.
        /// </summary>
        public static DateFormatter Instance { get; } = new DateFormatter();
        
        /// <summary>
        /// While this is true, ConvertToDisplayType turns every value into the machine's local time
        /// zone.
        /// </summary>
        private static readonly bool ShowAsLocalTime = true;

        /// <summary>
        /// These properties are recomputed from ActiveSettings on every read, so they follow
        /// settings changes without caching.
        /// </summary>
        public string DateFormat => GetDateFormat();
        public string TimeFormat => GetTimeFormat();
        public string TimestampFormat => GetTimestampFormat();
        

        private DateFormatter()
        {
        }

        #region Format string

        //Getting format strings
        public static string GetDateFormat() => GetDateFormat(ActiveSettings.Instance.DateFormat);

        public static string GetDateFormat(DateFormatType formatType)
        {
            // If the enum value has no FormatStringAttribute, the fallback "dd MMM yyyy" is used,
            // which has no '-' for the next step to replace.
            var dateFormatString = formatType.GetAttributeOfType<FormatStringAttribute>()?.Format ?? "dd MMM yyyy";
            // Each '-' becomes DateSeperator. With the default '/', .NET treats '/' in a custom
            // format as the current culture's date separator, so the printed separator can still
            // differ by culture.
            return dateFormatString.Replace('-', DateSeperator);
        }

        public static string GetTimeFormat(TimeFormatType formatType)
        {
            // This overload uses the enum's attribute, while the parameterless and two-flag
            // overloads ignore attributes and build the string in the switch below.
            return formatType.GetAttributeOfType<FormatStringAttribute>()?.Format ?? "HH:mm";
        }

        public static string GetTimeFormat()
        {
            var settings = ActiveSettings.Instance;
            return GetTimeFormat(settings.ShowSeconds, settings.ShowUtcOffset);
        }

        public static string GetTimeFormat(bool includeSeconds, bool includeUtc)
        {
            var timeFormat = ActiveSettings.Instance.TimeFormat;

            string formatString;
            // Any value other than _12Hour, including unknown ones, falls to the 24-hour branch.
            switch (timeFormat)
            {
                case TimeFormatType._12Hour:
                    // "tt" is the AM/PM designator and follows the minutes with no space, giving
                    // something like "02:05PM".
                    formatString = includeSeconds ? "hh:mm:sstt" : "hh:mmtt";
                    break;
                case TimeFormatType._24Hour:
                default:
                    formatString = includeSeconds ? "HH:mm:ss" : "HH:mm";
                    break;

            }

            if (includeUtc)
            {
                // The offset is appended with no separator: "HH:mm" becomes "HH:mmzzz", which
                // prints e.g. "14:05+02:00".
                formatString += "zzz";
            }

            return formatString;
        }

        /// <summary>
        /// Joins the two parts with one space, e.g. "dd MMM yyyy HH:mm" when no attribute is found
        /// and the 24-hour clock is set without seconds or offset.
        /// </summary>
        public static string GetTimestampFormat() => GetDateFormat() + " " + GetTimeFormat();
        
        public static string GetTimestampFormat(bool includeSeconds, bool includeUtc) 
            => GetDateFormat() + " " + GetTimeFormat(includeSeconds, includeUtc);

        #endregion

        #region To date
        //To Date
        // ReSharper disable once InconsistentNaming
        public static string ToUtcOffset(TimeSpan? offset, string fallback = "---") =>
            offset == null ? fallback : (offset < TimeSpan.Zero ? "-" : "+") + $"{offset:hh\\:mm}";

        public static string ToDate(DateTime? date, string fallback = "---")
        {
            // MinValue and MaxValue are treated the same as null and give the fallback. The
            // DateTime is implicitly widened to DateTimeOffset for the display conversion.
            if (date != null && date != DateTime.MinValue && date != DateTime.MaxValue)
            {
                var format = GetDateFormat();
                return ConvertToDisplayType(date.Value).ToString(format);
            }

            return fallback;
        }

        // ReSharper disable once InconsistentNaming
        public static string ToDate(DateTimeOffset? date, string fallback = "---")
        {
            if (date != null && date != DateTimeOffset.MinValue && date != DateTimeOffset.MaxValue)
            {
                var format = GetDateFormat();
                return ConvertToDisplayType(date.Value).ToString(format);
            }

            return fallback;
        }
        #endregion

        #region To time

        //To Time
        //TimeSpan
        public static string ToTime(TimeSpan? time, string fallback = "---")
        {
            var settings = ActiveSettings.Instance;
            return ToTime(time, settings.ShowSeconds, settings.ShowUtcOffset, fallback);
        }

        public static string ToTime(TimeSpan? time, bool includeSeconds, bool includeUtc, string fallback = "---")
        {
            if (time == null) return fallback;

            // The span is laid onto DateTime.MinValue, so only its time of day is shown: 25 hours
            // prints as 01:00. A negative span makes Add go below MinValue and throw.
            var dt = DateTime.MinValue;
            return ToTime(dt.Add(time.Value), includeSeconds, includeUtc, fallback);
        }



        //DateTime
        public static string ToTime(DateTime? time, string fallback = "---")
        {
            var settings = ActiveSettings.Instance;
            return ToTime(time, settings.ShowSeconds, settings.ShowUtcOffset, fallback);
        }

        public static string ToTime(DateTime? time, bool includeSeconds, bool includeUtc, string fallback = "---")
        {
            if (time == null) return fallback;

            var format = GetTimeFormat(includeSeconds, includeUtc);
            // Formats the DateTime as given, without the ConvertToDisplayType step that the
            // DateTimeOffset overload applies.
            return time.Value.ToString(format);
        }

        public static string ToTime(DateTimeOffset? time, string fallback = "---")
        {
            var settings = ActiveSettings.Instance;
            return ToTime(time, settings.ShowSeconds, settings.ShowUtcOffset, fallback);
        }

        /// <summary>
        /// Unlike the DateTime overload, includeUtc defaults to true here.
        /// </summary>
        public static string ToTime(DateTimeOffset? time, bool includeSeconds, bool includeUtc = true, string fallback = "---")
        {
            if (time == null) return fallback;

            var format = GetTimeFormat(includeSeconds, includeUtc);
            return ConvertToDisplayType(time.Value).ToString(format);
        }
        #endregion

        #region To timestamp

        public static string ToTimestamp(DateTime? dateTime, string fallback = "---")
        {
            if (dateTime != null && dateTime != DateTime.MinValue &&
                dateTime != DateTime.MaxValue)
            {
                var format = GetTimestampFormat();
                return ConvertToDisplayType(dateTime.Value).ToString(format);
            }

            return fallback;
        }

        public static string ToTimestamp(DateTimeOffset? dateTime, string fallback = "---")
        {
            if (dateTime != null && dateTime != DateTimeOffset.MinValue &&
                dateTime != DateTimeOffset.MaxValue)
            {
                var format = GetTimestampFormat();
                return ConvertToDisplayType(dateTime.Value).ToString(format);
            }

            return fallback;
        }
        #endregion

        #region Parsing

        public static TimeSpan? ParseTime(string value)
        {
            // A bare one- or two-digit hour gets ":00" appended so TryParse reads it as a time:
            // "7" becomes "7:00". "24" is mapped to "0:00", i.e. midnight.
            if (Regex.IsMatch(value, @"^\d{1,2}$"))
            {
                if (value == "24")
                {
                    value = "0";
                }

                value += ":00";
            }

            // Parsing uses the current culture. Any date part is discarded and only hour, minute
            // and second are kept, so a parsed span always falls within one day.
            if (DateTime.TryParse(value, out var dateTimeValue))
            {
                return new TimeSpan(dateTimeValue.Hour, dateTimeValue.Minute, dateTimeValue.Second);
            }

            return null;
        }

        public static DateTimeOffset? RoundSeconds(DateTimeOffset? timestamp)
        {
            if (timestamp != null)
            {
                var ticks = timestamp.Value.Ticks;
                // TicksPerSecond is 10,000,000. A remainder of 4,999,999 rounds down by that
                // amount, and 5,000,000 or more rounds up to the next whole second, so exact
                // halves go up.
                var ticksOverSeconds = ticks % TimeSpan.TicksPerSecond;

                long differenceTicks;
                if (ticksOverSeconds < (TimeSpan.TicksPerSecond / 2))
                    differenceTicks = -(ticksOverSeconds);
                else
                    differenceTicks = TimeSpan.TicksPerSecond - ticksOverSeconds;

                timestamp = timestamp?.AddTicks(differenceTicks);
            }

            return timestamp;
        }
        #endregion


        /// <summary>
        /// The offset is kept in the result, so a "zzz" time format shows the local offset after
        /// conversion.
        /// </summary>
        private static DateTimeOffset ConvertToDisplayType(DateTimeOffset timestamp)
        {
            if (ShowAsLocalTime)
                return timestamp.ToLocalTime();

            return timestamp.ToUniversalTime();
        }

        /// <summary>
        /// Public mutable static: changing it affects every later GetDateFormat call in the
        /// process.
        /// </summary>
        public static char DateSeperator = '/';
    }
}
