/*
 * Edits the locale display settings for one settings source: language, date and time formats,
 * seconds, UTC offset and decimal separator. The constructor builds fixed choice lists whose
 * labels include a preview. Each Selected or Show property reads and writes the matching field of
 * the inherited _selected object and raises a change only when the value differs. ApplyValues
 * copies all six fields at once and calls SignalAll, because that copy bypasses the property
 * setters. The remaining overrides map the data onto AppSettings.Locale and choose the permission
 * the source requires.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.ViewModels.Main;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.Configuration.General
{
    public class LocaleSettingsVM : AppSettingsGroup<LocaleDisplaySettings>
    {
        public LocaleSettingsVM(ISettingsService service, AppSettingsSource source)
            : base(DsResources.Settings_TextFormat, service, source)
        {
            // Materialized once into a read-only list, so later changes to SupportedLanguages are
            // not reflected.
            AvailableLanguages = LanguageManager.SupportedLanguages
                .Select(p => new SelectableItem<Language>(p, p.GetName()))
                .ToList().AsReadOnly();

            // Sample date in the current year. Day 25 cannot be read as a month, so each preview
            // shows where the day and the month go. Each label is the format name followed by this
            // date in that format, in parentheses.
            var date = new DateTime(DateTime.Now.Year, 8, 25);
            // Undefined is left out of the choices.
            AvailableDateFormats = Enum.GetValues(typeof(DateFormatType))
                .Cast<DateFormatType>().Where(p => p != DateFormatType.Undefined)
                .Select(p => new SelectableItem<DateFormatType>(p, p.GetName() + " (" + date.ToString(DateFormatter.GetDateFormat(p)) + ")"))
                .ToList().AsReadOnly();

            // Sample time 13:50:30. The hour past 12 tells 12-hour and 24-hour formats apart, and
            // the non-zero seconds show whether seconds appear.
            var time = new DateTime(1, 1, 1, 13, 50, 30);
            AvailableTimeFormats = Enum.GetValues(typeof(TimeFormatType))
                .Cast<TimeFormatType>().Where(p => p != TimeFormatType.Undefined)
                .Select(p => new SelectableItem<TimeFormatType>(p, p.GetName() + " (" + time.ToString(DateFormatter.GetTimeFormat(p)) + ")"))
                .ToList().AsReadOnly();

            // Every enum value is listed, with no Undefined filter; a null name gives an empty
            // label.
            AvailableDecimalSeparators = Enum.GetValues(typeof(DecimalSeparatorType))
                .Cast<DecimalSeparatorType>()
                .Select(p => new SelectableItem<DecimalSeparatorType>(p, p.GetName() ?? string.Empty))
                .ToList().AsReadOnly();
        }

        public IEnumerable<SelectableItem<Language>> AvailableLanguages { get; }
        /// <summary>
        /// Writes go straight into _selected, and assigning the language already held raises no
        /// PropertyChanged.
        /// </summary>
        public Language SelectedLanguage
        {
            get => _selected.Language;
            set
            {
                if (_selected.Language != value)
                {
                    _selected.Language = value;
                    OnPropertyChanged(nameof(SelectedLanguage));
                }
            }
        }

        public IEnumerable<SelectableItem<DateFormatType>> AvailableDateFormats { get; }
        public DateFormatType SelectedDateFormat
        {
            get => _selected.DateFormat;
            set
            {
                if (_selected.DateFormat != value)
                {
                    _selected.DateFormat = value;
                    OnPropertyChanged(nameof(SelectedDateFormat));
                }
            }
        }

        public IEnumerable<SelectableItem<TimeFormatType>> AvailableTimeFormats { get; }
        public TimeFormatType SelectedTimeFormat
        {
            get => _selected.TimeFormat;
            set
            {
                if (_selected.TimeFormat != value)
                {
                    _selected.TimeFormat = value;
                    OnPropertyChanged(nameof(SelectedTimeFormat));
                }
            }
        }
        /// <summary>
        /// ShowSeconds and ShowUtcOffset are plain flags with no option list, and they follow the
        /// same compare-then-notify pattern.
        /// </summary>
        public bool ShowSeconds
        {
            get => _selected.ShowSeconds;
            set
            {
                if (_selected.ShowSeconds != value)
                {
                    _selected.ShowSeconds = value;
                    OnPropertyChanged(nameof(ShowSeconds));
                }
            }
        }
        public bool ShowUtcOffset
        {
            get => _selected.ShowUtcOffset;
            set
            {
                if (_selected.ShowUtcOffset != value)
                {
                    _selected.ShowUtcOffset = value;
                    OnPropertyChanged(nameof(ShowUtcOffset));
                }
            }
        }

        public IEnumerable<SelectableItem<DecimalSeparatorType>> AvailableDecimalSeparators { get; }
        public DecimalSeparatorType SelectedDecimalSeparator
        {
            get => _selected.DecimalSeparator;
            set
            {
                if (_selected.DecimalSeparator != value)
                {
                    _selected.DecimalSeparator = value;
                    OnPropertyChanged(nameof(SelectedDecimalSeparator));
                }
            }
        }

        /// <summary>
        /// Raises every locale property name so bindings refresh after values change without going
        /// through the setters. A new property must be added here as well.
        /// </summary>
        protected override void SignalAll()
        {
            OnPropertyChanged(nameof(SelectedLanguage));
            OnPropertyChanged(nameof(SelectedDateFormat));
            OnPropertyChanged(nameof(SelectedTimeFormat));
            OnPropertyChanged(nameof(ShowSeconds));
            OnPropertyChanged(nameof(ShowUtcOffset));
            OnPropertyChanged(nameof(SelectedDecimalSeparator));
        }

        /// <summary>
        /// Copies field by field into target; a field added to LocaleDisplaySettings is not carried
        /// over unless it is listed here.
        /// </summary>
        protected override void ApplyValues(LocaleDisplaySettings source, ref LocaleDisplaySettings target)
        {
            target.Language = source.Language;
            target.DateFormat = source.DateFormat;
            target.TimeFormat = source.TimeFormat;
            target.ShowSeconds = source.ShowSeconds;
            target.ShowUtcOffset = source.ShowUtcOffset;
            target.DecimalSeparator = source.DecimalSeparator;

            SignalAll();
        }
        /// <summary>
        /// Returns a fresh default LocaleDisplaySettings.
        /// </summary>
        protected override LocaleDisplaySettings CreateNew() => new LocaleDisplaySettings();
        /// <summary>
        /// Together with SetSettingsData, maps this group onto AppSettings.Locale.
        /// </summary>
        protected override LocaleDisplaySettings GetSettingsData(AppSettings settings) => settings.Locale;
        protected override void SetSettingsData(AppSettings settings, LocaleDisplaySettings value) => settings.Locale = value;

        /// <summary>
        /// LocalPc needs no permission, Default needs SetDefaultLocale and User needs
        /// CustomizeUserLocale; any other source falls back to None.
        /// </summary>
        protected override Permission GetRequiredPermission()
        {
            Permission result = Permission.None;
            switch (_source)
            {
                case AppSettingsSource.LocalPc:
                    result = Permission.None;
                    break;
                case AppSettingsSource.Default:
                    result = Permission.SetDefaultLocale;
                    break;
                case AppSettingsSource.User:
                    result = Permission.CustomizeUserLocale;
                    break;
            }
            return result;
        }
    }
}
