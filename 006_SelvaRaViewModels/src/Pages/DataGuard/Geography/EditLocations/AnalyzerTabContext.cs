/*
 * Drives the analyzer tab of the geography editor: it lists the store's analyzers, copies the
 * selected one into editable fields, validates those fields, and writes them and the analyzer's
 * dated location history back into the shared GeographyEditStore. The base tab calls CreateNew,
 * LoadSelection, UpdateSelection, DeleteItem and the Can* checks, while this class keeps _items
 * and the store's Analyzers collection in step. Analyzers that already have recorded data keep
 * their type and serial number fixed, and only the name and history can change. Location, site and
 * region changes from other tabs reload the current selection.
 */
using SelvaRa.Library;
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    /// <summary>
    /// Tab context whose edit form is the AnalyzerType, SerialNumber, AnalyzerName and History
    /// properties rather than the list item itself.
    /// </summary>
    public class AnalyzerTabContext : GeographicTabContext<EditAnalyzerVM>
    {
        /// <summary>
        /// Backing list rebuilt by ReloadList and changed in place by DeleteItem and
        /// UpdateSelection.
        /// </summary>
        private ObservableCollection<EditAnalyzerVM> _items;

        public AnalyzerTabContext(GeographyEditStore store) : base(DsResources.Analyzers, store)
        {
            // Other tabs edit the same store, so these handlers reload the selection whenever a
            // location, site or region changes.
            _store.LocationModified += HandleLocationModified;
            _store.SiteModified += HandleSiteModified;
            _store.RegionModified += HandleRegionModified;
            // Built before ReloadList so the type list is ready for any selection handling that
            // follows, and sorted by display name for the picker.
            AvailableAnalyzerTypes = Utilities.EnumUtil.GetRealAnalyzerTypes().Select(p => new SelectableItem<AnalyzerType>(p, EnumNames.GetName(p))).OrderBy(p => p.Name).ToList();
            ReloadList();
        }

        /// <summary>
        /// Rebuilds the list and then restores the selection by value, because every view model
        /// here is a new instance.
        /// </summary>
        public override void ReloadList()
        {
            var oldSelected = SelectedItem;
            // Sorted by type display name and then serial number. HasData comes from a
            // protocol-data lookup for each saved analyzer, and new analyzers skip it and count as
            // having no data.
            _items = new ObservableCollection<EditAnalyzerVM>(
                _store.Analyzers
                .OrderBy(p => EnumNames.GetName(p.AnalyzerTypeEnum))
                .ThenBy(p => p.SerialNumber)
                .Select(p => new EditAnalyzerVM(!p.IsNew && new Services.Database.ProtocolDataService(DataSourceType.HvdsDb).AnalyzerHasData(p.AnalyzerId), p))
            );
            OnPropertyChanged(nameof(Items));
            // Example: if the selected item was type X with serial 1234, the first new item with
            // type X and serial 1234 is chosen. If none matches, or nothing was selected, the
            // first item is used, or null when the list is empty.
            var newSelection = oldSelected == null
                ? null
                : _items.FirstOrDefault(p => p.AnalyzerType == oldSelected.AnalyzerType && p.SerialNumber == oldSelected.SerialNumber);
            SelectedItem = newSelection ?? Items.FirstOrDefault();
        }

        #region IViewModelBase Members
        public override IEnumerable<EditAnalyzerVM> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Outside edit mode there is nothing pending, and a new item always counts as pending. An
        /// existing item is pending if any form field differs from the model, or, when they all
        /// match, if any history row has changes or is removed.
        /// </summary>
        public override bool HasPendingChanges()
        {
            if (IsEditing == false)
                return false;
            if (IsNew == false)
            {
                var props = AnalyzerType?.Value == SelectedItem.Analyzer.AnalyzerTypeEnum &&
                    SerialNumber == SelectedItem.Analyzer.SerialNumber &&
                    AnalyzerName == SelectedItem.Analyzer.AnalyzerName;
                if (props)
                    return History.Any(p => p.HasChanges() || p.IsRemoved);
            }
            return true;
        }

        protected override EditAnalyzerVM CreateNew()
        {
            return new EditAnalyzerVM(false, new Analyzer());
        }

        /// <summary>
        /// The model is flagged for deletion, then dropped from both the visible list and the
        /// store's list, and the store event lets other tabs react.
        /// </summary>
        protected override void DeleteItem(EditAnalyzerVM item)
        {
            item.Analyzer.IsMarkedForDeletion = true;
            _items.Remove(item);
            _store.Analyzers.Remove(item.Analyzer);
            _store.OnAnalyzerModified(item.Analyzer);
        }

        /// <summary>
        /// Deletion needs a selected analyzer with no recorded data. With no selection the
        /// comparison is null == false, which gives false.
        /// </summary>
        protected override bool CanDelete() => SelectedItem?.HasData == false;

        /// <summary>
        /// Copies the item into the form fields and validates them; a null item gives no type,
        /// serial "0000" and an empty name. History rows skip entries already marked for deletion
        /// and are listed newest first.
        /// </summary>
        protected override void LoadSelection(EditAnalyzerVM item)
        {
            var aType = AvailableAnalyzerTypes.FirstOrDefault(p => p.Value == item?.Analyzer.AnalyzerTypeEnum);
            SetNotifyProperty(aType, Notifier.NotifyType.Always, nameof(AnalyzerType));
            SetNotifyProperty(item?.Analyzer.SerialNumber ?? "0000", Notifier.NotifyType.Always, nameof(SerialNumber));
            SetNotifyProperty(item?.Analyzer.AnalyzerName ?? "", Notifier.NotifyType.Always, nameof(AnalyzerName));
            ValidateAnalyzer();
            var histories = item?.Analyzer.AnalyzerHistories.Where(p => p.IsMarkedForDeletion == false).OrderByDescending(p => p.AsOfDate)
                .Select(p => new EditAnalyzerHistory(_store, p, false)).ToList() ?? new List<EditAnalyzerHistory>();
            foreach (var history in histories)
                history.PropertyChanged += (s, e) => ValidateHistory();
            History = new ObservableCollection<EditAnalyzerHistory>(histories);
            // ValidateAnalyzer above has just set errors, so with nothing selected they are
            // cleared again.
            if (item == null)
                ClearAllErrors();
        }

        /// <summary>
        /// Commits the form back to the model. A new item is added to the store and the list. An
        /// existing one is taken out and reinserted at its old index so the list shows its edited
        /// values.
        /// </summary>
        protected override void UpdateSelection(EditAnalyzerVM item)
        {
            var editAnalyzer = item.Analyzer;
            // IndexOf uses EditAnalyzerVM.Equals, so the match is by serial, type id and name, not
            // by reference.
            var idx = _items.IndexOf(item);
            if (IsNew)
            {                
                _store.Analyzers.Add(editAnalyzer);
                _items.Add(item);
            }
            else
            {
                // The selection is cleared without notification before the selected item leaves
                // the list.
                SetNotifyProperty<EditAnalyzerVM>(null, Notifier.NotifyType.None, nameof(SelectedItem));
                _items.Remove(item);
            }

            // Type and serial are written only for analyzers without recorded data, the same rule
            // the property setters follow.
            if (item.HasData == false)
            {
                editAnalyzer.AnalyzerTypeEnum = AnalyzerType.Value;
                editAnalyzer.SerialNumber = SerialNumber;
            }
            editAnalyzer.AnalyzerName = AnalyzerName;

            if (idx != -1)
                _items.Insert(idx, item);

            // Iterates over a copy because removed rows are taken out of History during the loop.
            // Removed rows flag their record for deletion, and a record that was never saved is
            // also detached from the analyzer. New rows are attached to this analyzer. Every row
            // then copies its start date and location into its record.
            foreach (var history in History.ToList())
            {
                var hist = history.History;
                if (history.IsRemoved)
                {
                    hist.IsMarkedForDeletion = true;
                    if (history.History.IsNew)
                    {
                        editAnalyzer.AnalyzerHistories.Remove(history.History);
                    }
                    History.Remove(history);
                }
                else if (history.IsNew)
                {
                    hist.Analyzer = editAnalyzer;
                    hist.AnalyzerId = editAnalyzer.AnalyzerId;
                    editAnalyzer.AnalyzerHistories.Add(hist);
                }
                hist.AsOfDate = history.StartDate;
                hist.Location = history.Location;
            }
        }

        /// <summary>
        /// Accepting needs pending changes, no field errors and no history row with errors.
        /// </summary>
        protected override bool CanAccept() => HasPendingChanges() && HasErrors == false && History.Any(p => p.HasErrors) == false;
        #endregion

        #region IGeographicTab Members
        /// <summary>
        /// Reloading throws away unsaved form edits and rebuilds the history rows so they reflect
        /// the changed geography.
        /// </summary>
        private void HandleLocationModified(Location obj) => LoadSelection(SelectedItem);
        private void HandleSiteModified(Site obj) => LoadSelection(SelectedItem);
        private void HandleRegionModified(Region obj) => LoadSelection(SelectedItem);
        #endregion

        #region Notifiable Properties        
        public IEnumerable<SelectableItem<AnalyzerType>> AvailableAnalyzerTypes { get; }
        public SelectableItem<AnalyzerType> AnalyzerType
        {
            get { return GetNotifyProperty<SelectableItem<AnalyzerType>>(); }
            // For an analyzer with recorded data the value is not stored, but the change is still
            // raised so the bound control re-reads the unchanged value.
            set
            {
                if (SelectedItem?.HasData != true)
                    SetNotifyProperty(value);
                OnPropertyChanged();
                ValidateAnalyzer();
            }
        }

        public string SerialNumber
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                if (SelectedItem?.HasData != true)
                    SetNotifyProperty(value);
                OnPropertyChanged();
                ValidateAnalyzer();
            }
        }

        public string AnalyzerName
        {
            get { return GetNotifyProperty<string>(); }
            set { SetNotifyProperty(value); OnPropertyChanged(); ValidateAnalyzer(); }
        }

        /// <summary>
        /// Type, serial and uniqueness are checked only when the selected analyzer has no recorded
        /// data, and the name is always checked. The uniqueness message is set on both SerialNumber
        /// and AnalyzerType, so a duplicate marks both fields.
        /// </summary>
        private void ValidateAnalyzer()
        {
            IEnumerable<string> snMsgs = null;
            string typeMsg = null;
            string analNmMsg = null;
            string uniqueMsg = null;

            if (SelectedItem?.HasData != true)
            {
                // Input is trimmed before validation, so " 1234 " and "1234" are checked the same
                // way.
                var type = AnalyzerType?.Value ?? default;
                var serial = SerialNumber?.Trim();
                GeographicValidation.ValidateSerialNumber(serial, out snMsgs);
                GeographicValidation.ValidateAnalyzerType(type, out typeMsg);
                GeographicValidation.ValidateAnalyzerIsUnique(type, serial, SelectedItem?.Analyzer, _store.Analyzers, out uniqueMsg, DsResources.ValidationField_Analyzer);
            }
            GeographicValidation.ValidateAnalyzerName(AnalyzerName?.Trim(), out analNmMsg);

            var snErrors = new List<string>(snMsgs ?? new List<string>()) { uniqueMsg };
            SetErrors(snErrors, nameof(SerialNumber));
            SetErrors(new List<string>() { typeMsg, uniqueMsg }, nameof(AnalyzerType));
            SetErrors(new List<string>() { analNmMsg }, nameof(AnalyzerName));
        }

        protected override void OnIsEditingChanged()
        {
            ValidateAnalyzer();
        }

        public ObservableCollection<EditAnalyzerHistory> History
        {
            get { return GetNotifyProperty<ObservableCollection<EditAnalyzerHistory>>(); }
            private set { SetNotifyProperty(value, Notifier.NotifyType.Always); }
        }
        #endregion

        #region Commands
        public ICommand AddHistoryCommand
        {
            get
            {
                // The command is created through the factory passed to GetNotifyProperty.
                return GetNotifyProperty<ICommand>(() => 
                    new RelayCommand((p) =>
                    {
                        // A new row starts dated today and goes to the top, matching the
                        // newest-first order from LoadSelection. Added rows revalidate only when
                        // their StartDate changes.
                        var item = new EditAnalyzerHistory(_store, new AnalyzerHistory(), true)
                        {
                            StartDate = DateTime.Today
                        };
                        item.PropertyChanged += (s, e) =>
                        {
                            if (e.PropertyName == nameof(item.StartDate))
                                ValidateHistory();
                        };
                        History.Insert(0, item);
                        ValidateHistory();
                    }
                ));
            }
        }

        public ICommand RemoveHistoryCommand
        {
            get
            {
                return GetNotifyProperty<ICommand>(() => 
                    new RelayCommand<EditAnalyzerHistory>(p =>
                    {
                        // Rows that were never saved are dropped at once. Saved rows are only
                        // marked removed, so UpdateSelection can flag their records for deletion.
                        // The command can run only when a row is given.
                        var idx = History.IndexOf(p);
                        if (p.IsNew)
                            History.Remove(p);
                        else
                            p.IsRemoved = true;
                        ValidateHistory();
                    }, (p) => p != null
                ));
            }
        }

        /// <summary>
        /// Groups the rows that are not removed by start date and flags every row in a group larger
        /// than one. Example: two rows dated the same day are both flagged, and a third row with
        /// its own date is cleared. Each row, removed or not, then runs its own start-date check.
        /// </summary>
        private void ValidateHistory()
        {
            foreach (var grp in History.Where(p => p.IsRemoved == false).GroupBy(p => p.StartDate))
            {
                var failed = grp.Count() > 1;
                foreach (var item in grp)
                    item.IsDuplicateStartDate = failed;
            }

            foreach (var item in History)
            {
                item.ValidateStartDate();
            }
        }
        #endregion

        /// <summary>
        /// Creation is capped by the licensed analyzer count. Example: with a limit of 5 and 5
        /// listed analyzers, an error dialog is shown instead of a new item.
        /// </summary>
        protected override void New()
        {
            var i = Items.Count();
            var max = Objects.Application.Settings.ActiveSettings.Instance.AnalyzerLicenseCount;
            if (i < max)
            {
                base.New();
            }
            else
            {
                Objects.Events.DialogEventBus.ShowError(this, string.Format(DsResources.Error_MaxAnalyzersReached, max));
            }
        }
    }
}
