/*
 * CsvHelper converter that reads text in the exact form yyyyMMddHHmmss with invariant culture and
 * returns it as a nullable DateTime marked UTC; non-matching text gives null instead of throwing.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System;
using System.Globalization;

namespace SelvaRa.Objects.Import.M500.Converters
{
    public class M500DateConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (!DateTime.TryParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                return null as DateTime?;

            // SpecifyKind only relabels the parsed clock time as UTC and does not shift it.
            return DateTime.SpecifyKind(date, DateTimeKind.Utc) as DateTime?;
        }
    }
}
