using System.Globalization;
using System.Threading;
using SelvaRa.Localization;
using Xunit;

namespace SelvaRa.Tests.Localization
{
    /// <summary>
    /// LanguageManager sets process-wide cultures, so these tests run apart from every other test.
    /// </summary>
    [CollectionDefinition(nameof(LanguageManagerTests), DisableParallelization = true)]
    public class LanguageManagerCollection
    {
    }

    [Collection(nameof(LanguageManagerTests))]
    public class LanguageManagerTests
    {
        [Fact]
        public void LoadLanguageSwitchesCultureAndDecimalSeparator()
        {
            try
            {
                LanguageManager.SetSupportedLanguages(Language.English, Language.German, Language.French);
                Assert.True(LanguageManager.LoadLanguage(Language.German));
                Assert.Equal("de-DE", LanguageManager.CurrentCulture.Name);
                Assert.Equal(",", LanguageManager.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("1,5", 1.5.ToString());
                // Strings still come from the neutral English resources.
                Assert.Equal("Unknown", DsResources.Unknown);

                Assert.True(LanguageManager.LoadLanguage(Language.French, DecimalSeparatorType.Period));
                Assert.Equal("fr-FR", CultureInfo.CurrentCulture.Name);
                Assert.Equal(".", LanguageManager.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                // The current language and separator again, or a language not supported, is refused
                // and changes nothing; another separator for the current language is applied.
                Assert.False(LanguageManager.LoadLanguage(Language.French, DecimalSeparatorType.Period));
                Assert.False(LanguageManager.LoadLanguage(Language.Japanese));
                Assert.Equal(Language.French, LanguageManager.CurrentLanguage);
                Assert.Equal(".", LanguageManager.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                Assert.True(LanguageManager.LoadLanguage(Language.French, DecimalSeparatorType.Comma));
                Assert.Equal(",", LanguageManager.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            finally
            {
                Restore();
            }
        }

        [Fact]
        public void UnknownLanguageFallsBackToUsEnglish()
        {
            try
            {
                var unknown = (Language)99;
                LanguageManager.SetSupportedLanguages(Language.German, unknown);
                LanguageManager.LoadLanguage(Language.German, DecimalSeparatorType.Comma);
                Assert.True(LanguageManager.LoadLanguage(unknown));
                Assert.Equal("en-US", LanguageManager.CurrentCulture.Name);
                Assert.Equal(".", LanguageManager.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                Assert.Equal(Language.English, LanguageManager.GetLanguage("fr-CA"));
            }
            finally
            {
                Restore();
            }
        }

        private static void Restore()
        {
            LanguageManager.SetSupportedLanguages(Language.English);
            LanguageManager.LoadLanguage(Language.English);
        }
    }
}
