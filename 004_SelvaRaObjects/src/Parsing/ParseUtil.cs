/*
 * Converts text fields from M500 data into decimals, integers and booleans. Each number converter
 * comes in two forms: one returns a caller-supplied fallback (null by default) when parsing fails,
 * the other throws FormatException. Decimal parsing always uses en-US rules and treats magnitudes
 * of 99,999 or more as N/A markers. The lenient form turns such markers into the fallback; the
 * throwing form rejects them.
 */
using System;
using System.Globalization;

namespace SelvaRa.Objects.Parsing
{
    public static class ParseUtil
    {
        /// <summary>
        /// Both bounds are inclusive: 99999 and -99999 count as N/A, while 99998.99 does not.
        /// </summary>
        public static bool IsM500NAValue(decimal value)
        {
            return value >= 99_999 || value <= -99_999;
        }

        public static decimal? ToM500Decimal(string value, decimal? fallback = null)
        {
            // Accepts surrounding spaces, a sign, a decimal point, thousands separators and an
            // exponent, so " 1,234.5 " gives 1234.5 and "1.2E3" gives 1200.
            var numberStyle = NumberStyles.AllowLeadingWhite
                | NumberStyles.AllowTrailingWhite
                | NumberStyles.AllowLeadingSign
                | NumberStyles.AllowDecimalPoint
                | NumberStyles.AllowThousands
                | NumberStyles.AllowExponent;

            // A fixed en-US culture makes '.' the decimal point and ',' the group separator
            // whatever the machine locale; it is built on every call.
            var culture = CultureInfo.CreateSpecificCulture("en-US");

            // Example: "100000" parses but is an N/A marker and yields the fallback, and "abc"
            // also yields the fallback, so callers cannot tell the two cases apart.
            if (decimal.TryParse(value, numberStyle, culture, out var retValue))
            {
                // filter out NA values
                return IsM500NAValue(retValue) ? fallback : retValue;
            }

            return fallback;
        }

        /// <summary>
        /// Same parsing rules as ToM500Decimal, for required fields where a missing value must stop
        /// processing.
        /// </summary>
        public static decimal ToM500DecimalOrThrow(string value)
        {
            var numberStyle = NumberStyles.AllowLeadingWhite
                              | NumberStyles.AllowTrailingWhite
                              | NumberStyles.AllowLeadingSign
                              | NumberStyles.AllowDecimalPoint
                              | NumberStyles.AllowThousands
                              | NumberStyles.AllowExponent;

            var culture = CultureInfo.CreateSpecificCulture("en-US");

            if (decimal.TryParse(value, numberStyle, culture, out var retValue))
            {
                // A parsed N/A marker is an error here because the field is required, and its
                // message differs from the one for unparseable text.
                if (IsM500NAValue(retValue))
                {
                    throw new FormatException($"Parsed decimal is an N/A value '{value}' for required field.");
                }

                return retValue;
            }
            
            throw new FormatException($"Failed to parse decimal from '{value}'");
        }

        public static bool? ToBool(string value, bool? fallback = null)
        {
            // Matching ignores case through ToLower but does not trim, so "YES" is true and " yes"
            // gives the fallback; value must not be null.
            switch (value.ToLower())
            {
                case "true":
                case "pass":
                case "passed":
                case "y":
                case "yes":
                case "on":
                case "applied":
                    return true;
                case "false":
                case "fail":
                case "failed":
                case "n":
                case "no":
                case "off":
                case "rejected":
                    return false;
                default:
                    return fallback;
            }
        }

        public static int? ToInt(string value, int? fallback = null)
        {
            // Uses default integer parsing in the current culture; out-of-range text such as
            // "3000000000" fails and returns the fallback.
            if (!int.TryParse(value, out var retValue))
            {
                return fallback;
            }

            return retValue;
        }

        public static int ToIntOrThrow(string value)
        {
            if (!int.TryParse(value, out var retValue))
            {
                throw new FormatException($"Failed to parse int from '{value}'");
            }

            return retValue;
        }

        public static short? ToShort(string value, short? fallback = null)
        {
            // Range is -32768 to 32767, so "40000" returns the fallback.
            if (!short.TryParse(value, out var retValue))
            {
                return fallback;
            }

            return retValue;
        }

        public static short ToShortOrThrow(string value)
        {
            if (!short.TryParse(value, out var retValue))
            {
                throw new FormatException($"Failed to parse short from '{value}'");
            }

            return retValue;
        }

        public static int? FromHexToInt(string value, int? fallback = null)
        {
            // Removes every lowercase "0x" from the text, not only a leading one; an uppercase
            // "0X" is left in place and the X is not a hex digit.
            value = value.Replace("0x", "");

            // HexNumber allows no sign and reads the bits as two's complement, so "0xFF" gives 255
            // and "0xFFFFFFFF" gives -1.
            if (Int32.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out var retValue))
            {
                return retValue;    
            }

            return fallback;
        }

        public static int FromHexToIntOrThrow(string value)
        {
            value = value.Replace("0x", "");

            if (Int32.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out var retValue))
            {
                return retValue;    
            }
        
            // The message shows the value after "0x" was removed.
            throw new FormatException($"Failed to parse int from '{value}'");
        }
    }
}
