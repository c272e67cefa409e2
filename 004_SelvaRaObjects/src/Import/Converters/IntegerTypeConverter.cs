/*
 * CsvHelper converter that passes the cell text to the ToNullableInt extension and returns its
 * result, without using the row or member map.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using SelvaRa.Library.Data.Format;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.Converters
{
    public class IntegerTypeConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            return text.ToNullableInt();
        }
    }
}
