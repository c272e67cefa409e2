namespace SelvaRa.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Provide convenience methods related to switching languages and formatting numbers.
    /// </summary>
    public static class LanguageManager
    {
        /// <summary>
        /// Represents the event that is raised when the language is changed.
        /// </summary>
        public static event EventHandler LanguageChanged;

        /// <summary>
        /// Gets the languages that are supported by the application. This may be a subset of the languages
        /// actually supported by SelvaRa.Localization.
        /// </summary>
        public static IEnumerable<Language> SupportedLanguages { get; private set; }

        /// <summary>
        /// Gets the current language.
        /// </summary>
        public static Language CurrentLanguage { get; private set; }

        /// <summary>
        /// Gets the current culture.
        /// </summary>
        public static CultureInfo CurrentCulture { get; private set; }

        /// <summary>
        /// Gets the decimal separator the current culture was loaded with.
        /// </summary>
        private static DecimalSeparatorType CurrentDecimalSeparator { get; set; }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static LanguageManager()
        {
            // Language.Undefined maps to the en-US fallback, so the first access to this class
            // applies en-US to the process while CurrentLanguage stays Undefined. No
            // LanguageChanged event is raised here.
            LoadLanguageInternal(Language.Undefined);
        }

        /// <summary>
        /// Setup a list of supported languages. SelvaRa.Localization library is not bound by this
        /// list and can be used to display any supported language.
        /// </summary>
        /// <param name="languages">List of languages to display</param>
        public static void SetSupportedLanguages(params Language[] languages)
        {
            SupportedLanguages = languages;
        }

        /// <summary>
        /// Load the specified language and optional decimal separator.
        /// </summary>
        /// <param name="language"><see cref="Language">Language</see> to load.</param>
        /// <param name="decimalSeparator">Optional decimal separator. If omitted,
        /// the default for the specified <paramref name="language">language</paramref>
        /// is used. If specified, the <paramref name="language">language's</paramref>
        /// digit grouping is preserved.</param>
        /// <returns>True if successful, false if it is not a supported language.</returns>
        public static bool LoadLanguage(
            Language language, DecimalSeparatorType decimalSeparator = DecimalSeparatorType.Default)
        {
            // This returns false when the requested language and separator are already current. It
            // also returns false while SupportedLanguages is null, which is the case until
            // SetSupportedLanguages is called or if it is passed null.
            if ((CurrentLanguage != language || CurrentDecimalSeparator != decimalSeparator) && SupportedLanguages?.Contains(language) == true)
                {
                try
                    {
                    // If the culture cannot be created, the exception occurs before any field is
                    // assigned, so CurrentLanguage and CurrentCulture keep their previous values.
                    LoadLanguageInternal(language, decimalSeparator);
                    // Listeners run only after the thread and default cultures have been switched,
                    // so they read the new culture. The sender is always null.
                    LanguageChanged?.Invoke(null, EventArgs.Empty);
                    return true;
                    }
                catch (CultureNotFoundException)
                    {
                    }
                }

            return false;
        }

        /// <summary>
        /// Load the specified language and optional decimal separator.
        /// </summary>
        /// <param name="language"><see cref="Language">Language</see> to load.</param>
        /// <param name="decimalSeparator">Optional decimal separator. If omitted,
        /// the default for the specified <paramref name="language">language</paramref>
        /// is used. If specified, the <paramref name="language">language's</paramref>
        /// digit grouping is preserved.</param>
        private static void LoadLanguageInternal(
            Language language, DecimalSeparatorType decimalSeparator = DecimalSeparatorType.Default)
        {
            // A new CultureInfo instance is writable, which lets the NumberFormat be changed below
            // without affecting cached cultures.
            CultureInfo info = new CultureInfo(GetCultureName(language) ?? "en-US");
            if (decimalSeparator != DecimalSeparatorType.Default)
                {
                string sep = GetDecimalSeparator(decimalSeparator);
                // Only NumberDecimalSeparator changes. The group separator and the currency and
                // percent separators keep the culture's own values.
                info.NumberFormat.NumberDecimalSeparator = sep;
                }

            // Both fields must be set before EnsureLanguage, because it reads CurrentCulture.
            CurrentLanguage = language;
            CurrentCulture = info;
            CurrentDecimalSeparator = decimalSeparator;
            EnsureLanguage();
        }

        /// <summary>
        /// Get a culture name for the specified language.
        /// </summary>
        /// <param name="language">Language.</param>
        /// <returns>The culture name.</returns>
        public static string GetCultureName(Language language)
        {
            switch (language)
                {
                case Language.English:
                    return "en-US";
                case Language.French:
                    return "fr-FR";
                case Language.Spanish:
                    return "es-ES";
                case Language.Japanese:
                    return "ja-JP";
                case Language.Chinese_Simplified:
                    return "zh-Hans";
                case Language.Chinese_Traditional:
                    return "zh-Hant";
                case Language.Korean:
                    return "ko-KR";
                case Language.German:
                    return "de-DE";
                case Language.Italian:
                    return "it-IT";
                case Language.Portuguese:
                    return "pt-PT";
                case Language.Russian:
                    // "ru" is a neutral culture, as are "zh-Hans" and "zh-Hant".
                    return "ru";
                case Language.Portuguese_Brazil:
                    return "pt-BR";
                case Language.Spanish_Mexico:
                    return "es-MX";
                case Language.English_UnitedKingdom:
                    return "en-GB";
                // Undefined and any unlisted value fall back to en-US.
                default:
                    return "en-US";
                }
        }

        /// <summary>
        /// Get a culture for the specified language.
        /// </summary>
        /// <param name="language">Language.</param>
        /// <returns>The culture info.</returns>
        public static CultureInfo GetCulture(Language language)
        {
            // This returns the culture's default decimal separator, not any override held in
            // CurrentCulture.
            return new CultureInfo(GetCultureName(language));
        }

        /// <summary>
        /// Get a language for the specified culture name.
        /// </summary>
        /// <param name="cultureName">Culture name.</param>
        /// <returns>The language.</returns>
        public static Language GetLanguage(string cultureName)
        {
            // Matching is exact and case-sensitive. For example, "fr-CA", "ru-RU", "EN-US" and
            // null all fall to the English default.
            switch (cultureName)
                {
                case "en":
                case "en-US":
                    return Language.English;
                case "en-GB":
                    return Language.English_UnitedKingdom;
                case "fr":
                case "fr-FR":
                    return Language.French;
                case "es":
                case "es-ES":
                    return Language.Spanish;
                case "es-MX":
                    return Language.Spanish_Mexico;
                case "ja":
                case "ja-JP":
                    return Language.Japanese;
                case "zh":
                case "zh-Hans":
                    return Language.Chinese_Simplified;
                case "zh-Hant":
                    return Language.Chinese_Traditional;
                case "ko":
                case "ko-KR":
                    return Language.Korean;
                case "de":
                case "de-DE":
                    return Language.German;
                case "it":
                case "it-IT":
                    return Language.Italian;
                case "pt":
                case "pt-PT":
                    return Language.Portuguese;
                case "pt-BR":
                    return Language.Portuguese_Brazil;
                case "ru":
                    return Language.Russian;
                default:
                    return Language.English;
                }
        }

        /// <summary>
        /// Get a decimal separator for the the specified <see cref="DecimalSeparatorType">
        /// separator type</see>.
        /// </summary>
        /// <param name="separator">Separator</param>
        /// <returns>The string value for the decimal separator.</returns>
        public static string GetDecimalSeparator(DecimalSeparatorType separator)
        {
            switch (separator)
                {
                case DecimalSeparatorType.Period:
                    return ".";
                case DecimalSeparatorType.Comma:
                    return ",";
                // DecimalSeparatorType.Default and any unlisted value give a period.
                default:
                    return ".";
                }
        }

        /// <summary>
        /// Ensure the Framework language is set to the current application language.
        /// </summary>
        public static void EnsureLanguage()
        {
            // Running this again on a thread that was started earlier aligns it with the current
            // language.
            CultureInfo info = CurrentCulture;

            // .NET Framework
            CultureInfo.CurrentCulture = info;
            CultureInfo.CurrentUICulture = info;
            // The default cultures apply to threads created later and to threads that have not set
            // their own culture.
            CultureInfo.DefaultThreadCurrentCulture = info;
            CultureInfo.DefaultThreadCurrentUICulture = info;

            Thread.CurrentThread.CurrentCulture = info;
            Thread.CurrentThread.CurrentUICulture = info;
        }
    }
}
