/*
 * String parsing helpers for imports. They cover booleans with culture-specific words, UTC dates
 * through the shared UtcParser, decimals and ints found anywhere in a string, and "S_"-prefixed
 * ids. The decimal parser also applies unit and limit-marker adjustments.
 */
using System;
using System.Globalization;

namespace SelvaRa.Objects.Import.Extensions
{
    using Objects.Formatting;
    using Objects.Parsing;
    using System.Linq;
    using UtcParser = SelvaRa.Library.Data.Format.UtcParser;

    public static class StringExtensions
    {
        /// <summary>
        /// Converts string to nullable bool
        /// </summary>
        public static bool? ToBoolOrNull(this string val, bool? fallback = default(bool?))
        {
            return ParseUtil.ToBool(val, fallback);
        }

        /// <summary>
        /// Converts string to bool
        /// </summary>
        public static bool ToBool(this string val, bool fallback = default(bool))
        {
            return ParseUtil.ToBool(val, fallback).Value;
        }

        /// <summary>
        /// For ja-JP and zh-Hans, only an exact match with the fixed "yes" word gives true: every
        /// other value gives false, and the fallback is ignored. Culture names such as zh-CN fall
        /// to the default branch.
        /// </summary>
        public static bool ToBool(this string val, CultureInfo cultureInfo, bool fallback = default(bool))
        {
            switch (cultureInfo.Name)
            {
                case "ja-JP":
                    return val == "はい";
                case "zh-Hans":
                    return val == "是";
                case "en-US":
                default:
                    return val.ToBoolOrNull(fallback).Value;
            }
        }

        public static DateTime? ToNullableUtcDate(this string text, CultureInfo cultureInfo = null)
        {
            return UtcParser.ParseNullableUtcDateTime(text, cultureInfo);
        }

        public static DateTimeOffset? ToNullableUtcDateOffset(this string text, CultureInfo cultureInfo = null)
        {
            return UtcParser.ParseNullableUtcDateTimeOffset(text, cultureInfo);
        }

        /// <summary>
        /// The regex finds a number anywhere in the text (group 2) plus the text after it (group
        /// 3). The number is parsed with en-US rules, so "1,234.5" works. A "ppm" suffix multiplies
        /// by 1000, so "1.5 ppm" becomes 1500. Text containing "&lt;0.03" or "&lt;4" is then
        /// overridden to 0.029 or 3.99, just under the limit, after any ppm scaling. Null input is
        /// treated as an empty string.
        /// </summary>
        public static decimal? ToNullableDecimal(this string val)
        {
            val = val ?? string.Empty;
            var match = RegexFormat.MatchDoubleAnywhere(val);

            if (match.Success)
            {
                NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                                      | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint
                                      | NumberStyles.AllowThousands | NumberStyles.AllowExponent;

                CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
                if (decimal.TryParse(match.Groups[2].Value, styles, culture, out var value))
                {
                    if (match.Groups[3].Value.Contains("ppm"))
                    {
                        value = value * 1000M;
                    }

                    if (val.Contains("<0.03"))
                    {
                        value = 0.029M;
                    }
                    else if (val.Contains("<4"))
                    {
                        value = 3.99M;
                    }

                    return value;
                }
            }

            return null;
        }

        /// <summary>
        /// The matched digits go through int.Parse, so a number outside Int32 range throws instead
        /// of returning null.
        /// </summary>
        public static int? ToNullableInt(this string val)
        {
            val = val ?? string.Empty;
            var match = RegexFormat.MatchIntAnywhere(val);

            if (match.Success)
            {
                return int.Parse(match.Groups[2].Value);
            }

            return null;
        }

        /// <summary>
        /// An "S" prefix means the id follows the first underscore. For example, "S_12" gives 12,
        /// while "12" is parsed directly.
        /// </summary>
        public static int ToInt(this string val)
        {
            if (val.StartsWith("S"))
            {
                return int.Parse(val.Split('_')[1]);
            }

            return int.Parse(val);
        }

    }
}
