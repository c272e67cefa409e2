/*
 * CsvHelper converter that returns true only when the trimmed, lower-cased cell text is "auto" or
 * "on"; for example, " ON " gives true, while blank, null or "true" give false.
 */
using System;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.NH.Converters
{
    public class NHBooleanTypeConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            var actual = string.IsNullOrWhiteSpace(text) ? string.Empty : text.Trim().ToLower();
            return actual == "auto" || actual == "on";
        }
    }
}
