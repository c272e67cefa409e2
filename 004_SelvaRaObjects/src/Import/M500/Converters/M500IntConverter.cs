/*
 * CsvHelper converter that turns text into an int, returning 0 whenever int.TryParse rejects it,
 * such as empty, non-numeric or out-of-range text.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace SelvaRa.Objects.Import.M500.Converters
{
    public class M500IntConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (int.TryParse(text, out int number))
                return number;

            return 0;
        }
    }
}
