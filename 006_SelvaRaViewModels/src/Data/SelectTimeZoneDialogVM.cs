/*
 * Time-zone picker shown during import. It offers the shared list from ImportSettingsVM and
 * preselects the given default time zone, if one is passed.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.ViewModels.Pages.Configuration.General;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data
{
    public class SelectTimeZoneDialogVM : DialogViewModel
    {
        public SelectTimeZoneDialogVM(TimeZoneInfo defaultTimeZone)
            : base(DsResources.Import_TimeZone)
        {
            AvailableTimeZones = ImportSettingsVM.TimeZones;
            SelectedTimeZoneId = defaultTimeZone?.Id;
            AddStandardButtons(true, true, false, DsResources.btn_Import);
        }

        public IEnumerable<SelectableItem<string>> AvailableTimeZones { get; }

        public string SelectedTimeZoneId
        {
            get => GetNotifyProperty<string>();
            set
            {
                // Only an id found in the list is stored; an unknown or null id keeps the previous
                // value. A property change is raised either way, so bound controls read back the
                // stored id and revert.
                if (AvailableTimeZones.FirstOrDefault(p => p.Value == value) != null)
                {
                    SetNotifyProperty(value);
                }

                OnPropertyChanged();
            }
        }
    }
}
