/*
 * CsvHelper converter that passes each cell's text to UtcParser.ParseNullableUtcDateTimeOffset
 * with a null second argument and ignores the row and member map, so all parsing rules live in
 * that parser.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using SelvaRa.Library.Data.Format;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.Converters
{
    public class DateOffsetTypeConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            return UtcParser.ParseNullableUtcDateTimeOffset(text, null);
        }
    }
}
