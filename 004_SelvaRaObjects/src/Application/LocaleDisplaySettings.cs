/*
 * Holds the display language and how dates, times and decimals are shown. Defaults are English,
 * the DayAbrvTextMonthYear date format, 24-hour time with seconds, no UTC offset and a period
 * separator. Instances are compared on all six values.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Application
{
    public class LocaleDisplaySettings
    {
        public LocaleDisplaySettings()
        {
            Language = Language.English;
            DateFormat = DateFormatType.DayAbrvTextMonthYear;
            TimeFormat = TimeFormatType._24Hour;
            ShowSeconds = true;
            ShowUtcOffset = false;
            DecimalSeparator = DecimalSeparatorType.Period;
        }

        public Language Language { get; set; }
        public DateFormatType DateFormat { get; set; }
        public TimeFormatType TimeFormat { get; set; }
        public bool ShowSeconds { get; set; }
        public bool ShowUtcOffset { get; set; }
        public DecimalSeparatorType DecimalSeparator { get; set; }

        public override bool Equals(object obj) =>
            obj is LocaleDisplaySettings other && Language == other.Language && DateFormat == other.DateFormat
            && TimeFormat == other.TimeFormat && ShowSeconds == other.ShowSeconds
            && ShowUtcOffset == other.ShowUtcOffset && DecimalSeparator == other.DecimalSeparator;

        /// <summary>
        /// Hashes the six values in the same order Equals compares them, multiplying by -1521134295
        /// between steps with overflow wrapping, so equal settings always hash alike.
        /// </summary>
        public override int GetHashCode() => (((((unchecked(1316510094 * -1521134295) + Language.GetHashCode())
            * -1521134295 + DateFormat.GetHashCode()) * -1521134295 + TimeFormat.GetHashCode())
            * -1521134295 + ShowSeconds.GetHashCode()) * -1521134295 + ShowUtcOffset.GetHashCode())
            * -1521134295 + DecimalSeparator.GetHashCode();
    }
}
