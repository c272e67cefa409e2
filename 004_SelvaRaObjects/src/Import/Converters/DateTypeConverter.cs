/*
 * CsvHelper converter that parses a column into a nullable DateTime and marks the result as UTC.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using SelvaRa.Objects.Import.Extensions;
using System;

namespace SelvaRa.Objects.Import.Converters
{
    public class DateTypeConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            // TryParse uses the current culture, and text that fails to parse becomes null instead
            // of throwing.
            DateTime? tempDate = (DateTime.TryParse(text, out DateTime tempDateValue)) ? (DateTime?)tempDateValue : null;
            // ToUtc only relabels the kind and does not shift the clock value.
            return tempDate?.ToUtc();
        }
    }
}
