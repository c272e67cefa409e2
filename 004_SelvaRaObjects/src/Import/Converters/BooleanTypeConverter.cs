/*
 * CsvHelper converter that reads a column as a nullable bool by way of ToBoolOrNull with no
 * fallback.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace SelvaRa.Objects.Import.Converters
{
    using Extensions;

    public class BooleanTypeConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            return text.ToBoolOrNull();
        }
    }
}
