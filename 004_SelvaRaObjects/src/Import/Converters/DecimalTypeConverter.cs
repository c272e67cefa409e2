/*
 * CsvHelper converter for nullable decimal columns that passes the cell text to the
 * ToNullableDecimal extension and ignores the row and member map context.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.Converters
{
    public class DecimalTypeConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            return text.ToNullableDecimal();
        }
    }
}
