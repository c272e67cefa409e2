/*
 * CsvHelper converter that parses yyyyMMddHHmmss text with invariant culture into a nullable
 * DateTimeOffset at offset zero, returning null for text that does not match exactly.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System;
using System.Globalization;

namespace SelvaRa.Objects.Import.M500.Converters
{
    public class M500DateOffsetConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (!DateTime.TryParseExact(text, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                return null as DateTimeOffset?;

            // Marking the value UTC first makes the DateTimeOffset constructor use offset zero; an
            // Unspecified kind would take the local machine's offset.
            return new DateTimeOffset(DateTime.SpecifyKind(date, DateTimeKind.Utc)) as DateTimeOffset?;
        }
    }
}
