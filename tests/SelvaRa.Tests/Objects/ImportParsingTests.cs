using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.FHRL;
using SelvaRa.Objects.Import.M9;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Import.M500.Converters;
using SelvaRa.Objects.Import.NH.Converters;
using Xunit;

namespace SelvaRa.Tests.Objects
{
    public class ImportParsingTests
    {
        static T[] Read<T>(string csv, bool hasHeader)
        {
            var config = new CsvConfiguration(CultureInfo.InvariantCulture) { HasHeaderRecord = hasHeader };
            using (var reader = new CsvReader(new StringReader(csv), config))
                return reader.GetRecords<T>().ToArray();
        }

        [Fact]
        public void FhrlRowsParseGoodFieldsAndNullTheBadOnes()
        {
            var rows = Read<FHRLDataHistoryRecord>(
                "Analysis Mode,Date,TOC (ppb),IC (ppb),TC (ppb)\n" +
                "Online,2021-05-17 14:30:00,<0.03,12.5,1.2 ppm\n" +
                "Online,not a date,3,none,\n", true);

            Assert.Equal(new System.DateTimeOffset(2021, 5, 17, 14, 30, 0, System.TimeSpan.Zero), rows[0].TimeStamp);
            Assert.Equal(12.5m, rows[0].IC);
            Assert.Equal(1200m, rows[0].TC);
            Assert.Null(rows[0].Temp);
            Assert.Null(rows[1].TimeStamp);
            Assert.Null(rows[1].IC);
            Assert.Null(rows[1].TC);
        }

        [Fact]
        public void M500ErrorRowsReadUtcStamps()
        {
            var rows = Read<M500ErrorHistoryRecord>("E1,20210517143000,12,1,0,3,2,garbage,,5\n", false);

            Assert.Equal(new System.DateTimeOffset(2021, 5, 17, 14, 30, 0, System.TimeSpan.Zero), rows[0].TimeStamp);
            Assert.Equal(12, rows[0].ErrorCode);
            Assert.Null(rows[0].AckTimestamp);
            Assert.False(rows[0].IsAcknowledged);
            Assert.Equal(5, rows[0].ProtocolMode);
        }

        [Fact]
        public void ConvertersTurnBadFieldsIntoTheirFallback()
        {
            Assert.Equal(12, new M500IntConverter().ConvertFromString("12", null, null));
            Assert.Equal(0, new M500IntConverter().ConvertFromString("x", null, null));
            Assert.Null(new M500DateConverter().ConvertFromString("2021-05-17", null, null));
            Assert.Equal(42, new IntegerTypeConverter().ConvertFromString("id 42", null, null));
            Assert.Null(new IntegerTypeConverter().ConvertFromString("none", null, null));
            Assert.Equal(true, new BooleanTypeConverter().ConvertFromString("Yes", null, null));
            Assert.Null(new BooleanTypeConverter().ConvertFromString("maybe", null, null));
            Assert.Equal(true, new NHBooleanTypeConverter().ConvertFromString(" ON ", null, null));
            Assert.Equal(false, new NHBooleanTypeConverter().ConvertFromString("off", null, null));
            Assert.Equal(0.029m, new DecimalTypeConverter().ConvertFromString("<0.03 ppb", null, null));
        }

        [Fact]
        public void M9VialConcentrationInPpmIsStoredInPpb()
        {
            var ppm = new VialResult();
            ppm.Fill(new M9VialRecord { Concentration = "2 ppm" });
            var ppb = new VialResult();
            ppb.Fill(new M9VialRecord { Concentration = "500 ppb" });

            Assert.Equal(2000m, ppm.ConcentrationPpb);
            Assert.Equal(500m, ppb.ConcentrationPpb);
        }

        [Theory]
        [InlineData("ja-JP", "はい", true)]
        [InlineData("ja-JP", "yes", false)]
        [InlineData("zh-Hans", "是", true)]
        [InlineData("en-US", "Yes", true)]
        [InlineData("en-US", "no", false)]
        [InlineData("fr-FR", "oui", true)]
        public void YesNoIsReadInTheFilesLanguage(string culture, string text, bool expected)
        {
            Assert.Equal(expected, text.ToBool(new CultureInfo(culture), fallback: true));
        }
    }
}
