/*
 * Shared import helpers: CsvHelper configuration, typed CSV parsing that rebuilds timestamps in a
 * given time zone, two readers that take one length-prefixed encrypted line at a time through
 * BlowFish2, and mappings from DP2 and M9 ids and header text to the application's enums. The
 * class holds no state. The line readers advance a caller-owned index, so a caller reads a whole
 * buffer by calling them repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using SelvaRa.Library;
using SelvaRa.Library.Security;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Library.Data.Format;

namespace SelvaRa.Services.Import.Utilities
{
    public static class ImportUtilities
    {
        /// <summary>
        /// A null delimiter becomes a comma and a null culture becomes the invariant culture, so
        /// numbers and dates parse the same under any machine locale. Passing throwOnMissing as
        /// false clears MissingFieldFound, so short rows leave the absent fields at their defaults
        /// instead of throwing.
        /// </summary>
        public static CsvConfiguration CreateCsvConfig(
            string delimiter = ",",
            bool hasHeader = false,
            TrimOptions trim = TrimOptions.Trim,
            bool ignoreRef = false,
            bool throwOnMissing = true,
            CultureInfo culture = null)
        {
            var config = new CsvConfiguration(culture ?? CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter ?? ",",
                HasHeaderRecord = hasHeader,
                TrimOptions = trim,
                IgnoreReferences = ignoreRef,
            };

            if (!throwOnMissing)
            {
                config.MissingFieldFound = null;
            }

            return config;
        }

        /// <summary>
        /// Reads one encrypted line from a byte list that holds a length byte, then a second byte
        /// subtracted from the length when nonzero, then the ciphertext. currIndex must point at
        /// the length byte, and it ends just past the ciphertext, ready for the next call. Newline
        /// characters are trimmed from both ends of the decrypted text.
        /// </summary>
        public static string GetDecryptedLine(
            BlowFish2 blowFish,
            ref List<byte> bytes,
            ref int currIndex,
            Encoding encoding = null)
        {
            ushort num = bytes[currIndex++];
            ushort num2 = bytes[currIndex++];

            if (num2 > 0)
            {
                num -= num2;
            }

            // If the byte one past the end of this line is neither 0 nor 32, 256 is added to the
            // length. Example: bytes 10 and 2 give 8, and if the byte at currIndex+9 is 65, 264
            // bytes are read instead.
            if ((currIndex + num + 1) < bytes.Count)
            {
                ushort crLf = bytes[currIndex + num + 1];

                if ((crLf != 0) && (crLf != 32))
                {
                    num += 256;
                }
            }

            var subBytes = bytes.GetRange(currIndex, num);
            currIndex += num;

            return blowFish
                    .DecryptLine(subBytes.ToArray(), num, encoding)
                    .Trim(Environment.NewLine.ToCharArray());
        }

        /// <summary>
        /// Reads one M9 line whose length is written as 4 or 5 characters before the ciphertext. If
        /// the data runs out before the prefix or before the full ciphertext, it returns an empty
        /// string and moves currIndex to the end, so a caller looping until currIndex reaches the
        /// array length stops.
        /// </summary>
        public static string GetM9DecryptedLine(
            BlowFish2 blowFish,
            byte[] bytes,
            ref int currIndex,
            Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            if ((currIndex + 4) >= bytes.Length)
            {
                return SetEndOfData(ref currIndex, bytes);
            }

            ushort tmp = bytes[currIndex + 4];

            int size = 4;

            // If the fifth byte is an ASCII digit (48 to 57), the prefix is five characters long.
            // "0016" followed by data reads 16 bytes, and "01024" reads 1024. A non-numeric prefix
            // makes int.Parse throw.
            if ((tmp >= 48) && (tmp <= 57))
            {
                size = 5;
            }

            var num = encoding.GetString(bytes, currIndex, size);
            currIndex += size;

            int encryptedLength = int.Parse(num);

            if ((currIndex + encryptedLength) > bytes.Length)
            {
                return SetEndOfData(ref currIndex, bytes);
            }

            var subBytes = new ArraySegment<byte>(bytes, currIndex, encryptedLength).ToArray();
            currIndex += encryptedLength;

            return blowFish
                    .DecryptLine(subBytes.ToArray(), encryptedLength, encoding)
                    .Trim(Environment.NewLine.ToCharArray());
        }

        private static string SetEndOfData(ref int index, byte[] buffer)
        {
            index = buffer.Length;
            return string.Empty;
        }

        /// <summary>
        /// Parses rows as CSV into T. It then passes every nullable DateTimeOffset property that
        /// has a public setter through UtcParser.RebuildTimestampWithOffset with the given time
        /// zone. Other properties, including non-nullable DateTimeOffset ones, stay as parsed.
        /// ToList finishes the parse while the readers are open, so the returned list does not
        /// depend on them.
        /// </summary>
        public static List<T> GetRecords<T>(
            IEnumerable<string> dataList,
            TimeZoneInfo timeZone,
            bool ignoreReferences = false,
            string delimiter = null,
            bool throwOnMissingField = true,
            bool hasHeader = false)
        {
            using (var stringReader = new StringReader(StringFormat.ConvertToString(dataList)))
            {
                using (var csvReader = new CsvReader(stringReader, CreateCsvConfig(
                    delimiter,
                    hasHeader,
                    ignoreRef: ignoreReferences,
                    throwOnMissing: throwOnMissingField)))
                {
                    var records = csvReader.GetRecords<T>().ToList();
                    var properties = typeof(T)
                        .GetProperties()
                        .Where(p => p.PropertyType == typeof(DateTimeOffset?));

                    foreach (var record in records)
                    {
                        foreach (var prop in properties)
                        {
                            if (prop.GetSetMethod() != null)
                            {
                                var value = prop.GetValue(record) as DateTimeOffset?;
                                value = UtcParser.RebuildTimestampWithOffset(value, timeZone);
                                prop.SetValue(record, value);
                            }
                        }
                    }

                    return records;
                }
            }
        }

        /// <summary>
        /// Ids above 4 are cast straight to ProtocolType. Null and values of 4 or lower become
        /// User, because a lifted comparison with null is false. Example: 6 gives (ProtocolType)6,
        /// and 3 gives User.
        /// </summary>
        public static ProtocolType ConvertFromDP2ProtocolId(int? dp2ProtocolId) =>
            dp2ProtocolId > 4 ? (ProtocolType)dp2ProtocolId : ProtocolType.User;

        public static ProtocolType ConvertFromM9ProtocolId(int? m9ProtocolTypeId)
        {
            // Null becomes 0. The online, grab, autosampler and multi-grab types all map to User,
            // and unlisted values give default(ProtocolType).
            switch (m9ProtocolTypeId.GetValueOrDefault())
            {
                case (int)M9ImportProtocolType.ONLINE_PROTOCOL:
                case (int)M9ImportProtocolType.GRAB_PROTOCOL:
                case (int)M9ImportProtocolType.AUTOSAMPLER_PROTOCOL:
                case (int)M9ImportProtocolType.MULTI_GRAB_PROTOCOL:
                    return ProtocolType.User;
                case (int)M9ImportProtocolType.CALIBRATION_PROTOCOL:
                    return ProtocolType.Calibration;
                case (int)M9ImportProtocolType.VALIDATION_PROTOCOL:
                    return ProtocolType.Validation;
                case (int)M9ImportProtocolType.VERIFICATION_PROTOCOL:
                    return ProtocolType.Verification;
                default:
                    return default(ProtocolType);
            }
        }

        /// <summary>
        /// Only the type id chooses the mode. The protocol id matters only for unlisted types,
        /// where a value means Autosampler and null means Unknown.
        /// </summary>
        public static VialModeType ConvertFromM9ProtocolIdToVialMode(int? dp2ProtocolID, int? dp2ProtocolTypeId)
        {
            switch (dp2ProtocolTypeId.GetValueOrDefault())
            {
                case (int)M9ImportProtocolType.ONLINE_PROTOCOL: return VialModeType.Online;
                case (int)M9ImportProtocolType.GRAB_PROTOCOL: return VialModeType.Grab;
                case (int)M9ImportProtocolType.AUTOSAMPLER_PROTOCOL: return VialModeType.Autosampler;
                case (int)M9ImportProtocolType.MULTI_GRAB_PROTOCOL: return VialModeType.MultiGrab;

                default:
                    return dp2ProtocolID == null ? VialModeType.Unknown : VialModeType.Autosampler;
            }
        }

        /// <summary>
        /// Rewrites sample types 14, 15 and 16 into their IC, TOC and Cond variants according to
        /// the protocol type; for example, 14 with Calibration gives IC_Calibration. Any other
        /// pair, including those codes with a User protocol, and any null input come back
        /// unchanged.
        /// </summary>
        public static int? ConvertDp2DeprecatedSampleType(int? sampleTypeId, int? protocolTypeId)
        {
            if ((protocolTypeId == null) || (sampleTypeId == null))
            {
                return sampleTypeId;
            }

            switch (sampleTypeId)
            {
                case 14:
                    switch (protocolTypeId)
                    {
                        case (int)ProtocolType.Validation:
                            return (int)SampleType.IC_Validation;
                        case (int)ProtocolType.Calibration:
                            return (int)SampleType.IC_Calibration;
                        case (int)ProtocolType.Verification:
                            return (int)SampleType.IC_Verification;
                    }
                    break;
                case 15:
                    switch (protocolTypeId)
                    {
                        case (int)ProtocolType.Validation:
                            return (int)SampleType.TOC_Validation;
                        case (int)ProtocolType.Calibration:
                            return (int)SampleType.TOC_Calibration;
                        case (int)ProtocolType.Verification:
                            return (int)SampleType.TOC_Verification;
                    }
                    break;
                case 16:
                    switch (protocolTypeId)
                    {
                        case (int)ProtocolType.Validation:
                            return (int)SampleType.Cond_Validation;
                        case (int)ProtocolType.Calibration:
                            return (int)SampleType.Cond_Calibration;
                        case (int)ProtocolType.Verification:
                            return (int)SampleType.Cond_Verification;
                    }
                    break;
            }

            return sampleTypeId;
        }

        /// <summary>
        /// An undefined id falls back to SampleType value 0, so the result is never null despite
        /// the nullable return type.
        /// </summary>
        public static SampleType? ConvertFromM9SampleType(int sampeTypeId) =>
            (SampleType)(Enum.IsDefined(typeof(SampleType), sampeTypeId) ? sampeTypeId : 0);

        /// <summary>
        /// The checks run in order, so a tag containing both the English word and a localized one
        /// returns English, and an unmatched tag also returns English. A null str throws on
        /// Contains.
        /// </summary>
        public static Language GetLanguageFromM9HeaderTag(string str)
        {
            if (str.Contains("Analyzer"))
            {
                return Language.English;
            }

            if (str.Contains("分析装置"))
            {
                return Language.Japanese;
            }

            if (str.Contains("分析仪"))
            {
                return Language.Chinese_Simplified;
            }

            return Language.English;
        }
    }
}
