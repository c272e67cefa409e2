/*
 * Lets the user pick the time zone used for imports, stored as a time zone id in
 * ImportSettings.ImportTimeZone. The list of choices is built once from the system's time zones
 * and shared by all instances. The setter accepts only ids found in that list. ApplyValues copies
 * the id and re-raises SelectedTimeZoneId, and the group maps to AppSettings.ImportSettings.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.Configuration.General
{
    public class ImportSettingsVM : AppSettingsGroup<ImportSettings>
    {
        /// <summary>
        /// Gets a collection of available <see cref="TimeZoneInfo"/>
        /// </summary>
        public static IEnumerable<SelectableItem<string>> TimeZones { get; }

        /// <summary>
        /// Runs once before the type is first used; each entry pairs the zone's Id as the stored
        /// value with its DisplayName as the shown text, in the order GetSystemTimeZones returns
        /// them.
        /// </summary>
        static ImportSettingsVM()
        {
            var output = new List<SelectableItem<string>>();

            foreach (var timeZone in TimeZoneInfo.GetSystemTimeZones())
                output.Add(new SelectableItem<string>(timeZone.Id, timeZone.DisplayName));

            // AsReadOnly wraps the list, so callers holding TimeZones cannot add or remove
            // entries.
            TimeZones = output.AsReadOnly();
        }

        public ImportSettingsVM(ISettingsService service, AppSettingsSource source)
            : base(DsResources.Settings_ImportOptions, service, source)
        {
            AvailableTimeZones = TimeZones;
        }

        protected override void ApplyValues(ImportSettings source, ref ImportSettings target)
        {
            target.ImportTimeZone = source.ImportTimeZone;

            SignalAll();
        }

        /// <summary>
        /// Gets a collection of time zones that are available to choose from
        /// </summary>
        public IEnumerable<SelectableItem<string>> AvailableTimeZones { get; }

        /// <summary>
        /// Gets or sets the ID of the time zone to import data from
        /// </summary>
        public string SelectedTimeZoneId
        {
            get => AvailableTimeZones.FirstOrDefault(p => p.Value == _selected.ImportTimeZone).Value;
            set
            {
                // An id not in the list is ignored, yet the change is still raised, so a bound
                // control re-reads the property and shows the stored id again.
                if (AvailableTimeZones.Any(p => p.Value == value))
                    _selected.ImportTimeZone = value;

                OnPropertyChanged();
            }
        }

        protected override ImportSettings CreateNew()
            => new ImportSettings();

        protected override Permission GetRequiredPermission()
        {
            // Only the User and Default sources need a permission; None and LocalPc leave the
            // result at Permission.None.
            var result = Permission.None;

            switch (_source)
            {
                case AppSettingsSource.None:
                    break;

                case AppSettingsSource.LocalPc:
                    result = Permission.None;
                    break;

                case AppSettingsSource.User:
                    result = Permission.CustomizeImportUtcOffset;
                    break;

                case AppSettingsSource.Default:
                    result = Permission.SetDefaultImportUtcOffset;
                    break;
            }

            return result;
        }

        protected override ImportSettings GetSettingsData(AppSettings settings)
            => settings.ImportSettings;

        /// <inheritdoc />
        protected override void SetSettingsData(AppSettings settings, ImportSettings value)
            => settings.ImportSettings = value;

        protected override void SignalAll()
        {
            OnPropertyChanged(nameof(SelectedTimeZoneId));
        }
    }
}
