using System;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Results.M500;
using Xunit;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;

namespace SelvaRa.Tests.Objects
{
    /// <summary>
    /// Number formatting follows LanguageManager's culture, so these run in its serial collection.
    /// </summary>
    [Collection("LanguageManagerTests")]
    public class FormattingTests
    {
        [Fact]
        public void NumbersUseTheLanguagesDecimalSeparator()
        {
            try
            {
                LanguageManager.SetSupportedLanguages(Language.English, Language.German);
                Assert.True(LanguageManager.LoadLanguage(Language.German));
                Assert.Equal("5,00 ppb", NumberFormat.Concentration(5m, true));
                // 1234.5 ppb rounds to "1234" at three figures and so is shown in ppm.
                Assert.Equal("1,23 ppm", NumberFormat.Concentration(1234.5m, true));
                // 999.7 ppb rounds to "1E+03" at three figures, which is read back as 1000.
                Assert.Equal("1,00 ppm", NumberFormat.Concentration(999.7m, true));
                Assert.Equal("25,0 °C", NumberFormat.Temperature(25m));
                Assert.Equal("1,500 μS/cm", NumberFormat.Conductivity(1.5m));
                // A stored M500 cell constant is invariant text, shown with the language's separator.
                var items = new[] { "condStd", "condStd", "condStd", "cellConstDiff", "cellConstDiff", "cellConstDiff", "new", "old" }
                    .Select(d => new ProtocolResultSummaryItem { Description = d, Result = "1.2345" });
                Assert.Equal("1,2345", new SpCondCalTest(new ProtocolResult(), items).Calculations.ElementAt(2).Result);

                Assert.True(LanguageManager.LoadLanguage(Language.English, DecimalSeparatorType.Comma));
                Assert.Equal("1,50 ppb", NumberFormat.Concentration(1.5m, true));

                Assert.True(LanguageManager.LoadLanguage(Language.German, DecimalSeparatorType.Period));
                Assert.Equal("12345", NumberFormat.GetSigFigString(12345.6m, 3));
                Assert.Equal("---", NumberFormat.Concentration(null, true));
                Assert.Equal("1.01", NumberFormat.GetDecimalString(1.005m, 2));
            }
            finally
            {
                LanguageManager.SetSupportedLanguages(Language.English);
                LanguageManager.LoadLanguage(Language.English);
            }
        }

        /// <summary>
        /// Stored summary results are invariant text, with or without units; unitless ones such as
        /// an R-squared are shown with the test's decimals, and conductivities keep their unit.
        /// </summary>
        [Fact]
        public void ResultSummaryValuesAreReadWithOrWithoutUnits()
        {
            Assert.Equal(12.5m, NumberFormat.GetDecimal("12.5 ppb"));
            Assert.Equal(0.9995m, NumberFormat.GetDecimal("0.9995"));
            Assert.Null(NumberFormat.GetDecimal("12.5 kg"));
            Assert.Null(NumberFormat.GetDecimal("no number"));

            Assert.Equal("0.999", StringFormat.ResultSummaryValue(AnalyzerType.M9, "SystemResult_MultipointCalibration", "SystemResult_calcRsquared", "0.99949"));
            Assert.Equal("12.50 μS/cm", StringFormat.ResultSummaryValue(AnalyzerType.M9, "", "any", "12.5 μS/cm"));
            Assert.Equal(DpResources.General_Failed, StringFormat.ResultSummaryValue(AnalyzerType.M9, "", "any", "Fail"));
            Assert.Equal("n/a", StringFormat.ResultSummaryValue(AnalyzerType.M9, "", "any", "N/A", "n/a"));
        }

        [Fact]
        public void EnumNamesAndWordsComeFromTheResources()
        {
            Assert.Equal("500RLe", AnalyzerType.FHRLe.GetName());
            Assert.Equal("900", ((Enum)AnalyzerType._900).GetName());
            Assert.Equal(DsResources.Unknown, ((AnalyzerType)99).GetName());
            Assert.Throws<ArgumentException>(() => ((PrintOrientation)99).GetName());

            Assert.Equal(DpResources.General_Passed, ((bool?)true).PassFail());
            Assert.Equal(DpResources.RunProtocolInfo_lblCalFailed, ((bool?)false).CalibrationPassFail());
            Assert.Equal("n/a", ((bool?)null).CalibrationPassFail("n/a"));
            Assert.Equal(DpResources.ResultExport_yes, StringFormat.YesNo(true));
            Assert.Equal("fallback", ((string)null).FallbackIfNull("fallback"));
        }
    }
}
