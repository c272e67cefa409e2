/*
 * Backs the auto-import management page, which edits a list of analyzer entries and the import
 * settings in memory. Both are compared against a snapshot taken when the list was last loaded or
 * saved. The snapshot in _storedAnalyzerList drives change detection for CanSave and CanRevert,
 * and Revert rebuilds the list from it. SaveAnalyzerList writes the differences to the analyzer
 * table, records an audit entry and then refreshes the snapshot. Code that reads or changes
 * AnalyzerList takes _analyzerListLock. HandleAnalyzerChanged re-checks the analyzer license limit
 * when a subscribed entry's identity changes or entries are removed.
 */
using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Management {
    public class AutoImportsVM : PageContent
    {
        /// <summary>
        /// Snapshot of the entries as last loaded or saved; it holds separate copies, so edits to
        /// AnalyzerList never change it.
        /// </summary>
        private List<AutoImportAnalyzerVM> _storedAnalyzerList;
        private object _analyzerListLock = new object();

        public AutoImportsVM() : base(DsResources.AutoImports, PageType.AutoImports) {
            AutoImportsSettings = new AutoImportsSettings();
            foreach (var selectableImportDataTypes in AutoImportsSettings.DataTypes) {
                // Any change on a data type re-raises AllSelected so bindings to the combined
                // selection state refresh.
                selectableImportDataTypes.PropertyChanged += (s, e) => { OnPropertyChanged(nameof(AllSelected)); };
            }

            AnalyzerList = new ObservableCollection<AutoImportAnalyzerVM>();
            // WPF takes the same lock when reading the collection, so entries can be added or
            // removed off the UI thread.
            BindingOperations.EnableCollectionSynchronization(AnalyzerList, _analyzerListLock);
            _storedAnalyzerList = new List<AutoImportAnalyzerVM>();

            _bindManager.RebindOnDataSourceChanged = false;
        }

        #region Analyzers
        public ObservableCollection<AutoImportAnalyzerVM> AnalyzerList {
            get { return GetNotifyProperty<ObservableCollection<AutoImportAnalyzerVM>>(); }
            private set { SetNotifyProperty(value); }
        }

        public AutoImportAnalyzerVM SelectedAnalyzer {
            get { return GetNotifyProperty<AutoImportAnalyzerVM>(); }
            set { SetNotifyProperty(value); }
        }

        public ICommand AddAnalyzerCommand {
            get {
                return GetNotifyProperty(() =>
                       new RelayCommand(p => {

                           // A new entry starts with an empty IP and therefore an invalid-address
                           // error, which keeps CanSaveErrorless false until a real address is
                           // entered.
                           lock (_analyzerListLock) {
                               var analyzer = new AutoImportAnalyzerVM();
                               // Subscribed so the license check reruns when this entry detects a
                               // different analyzer; RemoveSelectedAnalyzers unsubscribes it.
                               analyzer.AnalyzerChanged += HandleAnalyzerChanged;
                               AnalyzerList.Add(analyzer);
                           }
                       }));
            }
        }

        public ICommand RemoveAnalyzerCommand {
            get {
                return GetNotifyProperty(() =>
                       new RelayCommand(p => {
                           RemoveSelectedAnalyzers();
                       }, p => SelectedAnalyzer != null));
            }
        }

        public ICommand TestConnectionCommand {
            get {
                return GetNotifyProperty(() =>
                       new RelayCommand(p => {
                           TestSelectedConnections();
                       }, p => SelectedAnalyzer != null));
            }
        }

        /// <summary>
        /// Three states: true when every data type is selected (also when there are none), false
        /// when none is, and null (the default of bool?) for a mix.
        /// </summary>
        public bool? AllSelected {
            get {
                var total = AutoImportsSettings.DataTypes.Count();
                var selCount = AutoImportsSettings.DataTypes.Count(p => p.IsSelected);

                if(selCount == total) return true;
                if(selCount == 0) return false;
                return default;
            }
            set {
                // The assigned value is ignored: a fully selected set is cleared, and any other
                // state selects everything, so a mixed state becomes all selected.
                if(AllSelected == true) {
                    foreach(var selectableImportDataTypes in AutoImportsSettings.DataTypes) {
                        selectableImportDataTypes.IsSelected = false;
                    }
                } else {
                    foreach(var selectableImportDataTypes in AutoImportsSettings.DataTypes) {
                        selectableImportDataTypes.IsSelected = true;
                    }
                }
            }
        }

        private void TestSelectedConnections() {
            Mouse.OverrideCursor = Cursors.Wait;
            // Entries are tested concurrently on pool threads, and ForEach returns only when every
            // test has finished, so the wait cursor covers the whole run; Test runs off the UI
            // thread here.
            Parallel.ForEach(GetSelectedAnalyzers(), analyzer => {
                analyzer.Test();
            });
            Mouse.OverrideCursor = null;
        }

        private void RemoveSelectedAnalyzers() {
            lock (_analyzerListLock) {
                // The focused entry's position is taken before removal so selection can move to
                // whatever slides into that slot; it is -1 if SelectedAnalyzer is not in the list.
                var removalIndex = AnalyzerList.IndexOf(SelectedAnalyzer);

                foreach (var selectedAnalyzer in GetSelectedAnalyzers()) {
                    selectedAnalyzer.AnalyzerChanged -= HandleAnalyzerChanged;
                    AnalyzerList.Remove(selectedAnalyzer);
                }

                // Removing entries can bring the total back under the license limit, so the flags
                // on the remaining new entries are recomputed.
                HandleAnalyzerChanged(this, EventArgs.Empty);

                // Clamped to the new last index: removing the entry at index 4 of five leaves four
                // entries, so index 3 is selected; an empty list gives -1 and nothing is selected.
                removalIndex = Math.Min(removalIndex, AnalyzerList.Count - 1);
                if (removalIndex >= 0) {
                    AnalyzerList[removalIndex].IsSelected = true;
                }
            }
        }

        private List<AutoImportAnalyzerVM> GetSelectedAnalyzers() {
            lock (_analyzerListLock) {
                // Returns a separate list so callers can iterate while the collection changes; the
                // lock is reentrant, so calling this from inside locked methods is fine.
                return AnalyzerList.Where(p => p.IsSelected).ToList();
            }
        }
        #endregion

        #region Auto-Import
        public string LastImportDate {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }

        public AutoImportsSettings AutoImportsSettings {
            get;
        }
        #endregion

        /// <summary>
        /// With no argument, the list and the snapshot are reloaded from analyzers marked for auto
        /// import; with any non-null argument, the list is rebuilt from copies of
        /// _storedAnalyzerList, whatever was passed.
        /// </summary>
        private void PopulateAnalyzers(IEnumerable<AutoImportAnalyzerVM> list = null) {
            lock (_analyzerListLock) {
                AnalyzerList.Clear();

                if (list == null) { // Populate from DB
                    var analyzers = new AnalyzerDataService().FetchAllAnalyzers()
                        .Where(p => p.AutoImportEnabled);
                    foreach (var analyzer in analyzers) {
                        // The initializer goes through the property setters but leaves IP alone,
                        // so loading from the database never pings.
                        var analyzerVm = new AutoImportAnalyzerVM(analyzer.IpAddress) {
                            SerialNumber = analyzer.SerialNumber,
                            Type = analyzer.AnalyzerTypeEnum,
                            AnalyzerName = analyzer.AnalyzerName
                        };
                        AnalyzerList.Add(analyzerVm);
                    }

                    // The snapshot gets separate copies made from the freshly loaded list.
                    _storedAnalyzerList = AnalyzerList.Select(p => new AutoImportAnalyzerVM(p)).ToList();
                } else {
                    foreach (var analyzer in _storedAnalyzerList) {
                        AnalyzerList.Add(new AutoImportAnalyzerVM(analyzer));
                    }
                }
            }
        }

        protected override void BindDataInternal()
        {
            // Any failure while loading the config or the settings is logged and shown as an error
            // dialog instead of propagating.
            try
            {
                var settings = ConfigDataService.FetchDatabaseConfig();
                LastImportDate = DateFormatter.ToTimestamp(settings.LastImportDate,"---");
                AutoImportsSettings.BindData(); //Fetches the AutoImportSettings
            }
            catch (Exception ex)
            {
                Log.Error(this, "Error fetching DatabaseConfig", ex);
                DialogEventBus.ShowError(this, DsResources.Maint_ErrorLoadingHistory);

            }
        }

        protected override void ReloadGeographyInternal() {
            // Reloads from the database, replacing both the list and the snapshot.
            PopulateAnalyzers();
        }

        public override bool HasUnsavedChanges() {
            // Edits count as unsaved only when they could be saved or auto import is being
            // disabled; edits that still carry errors count as none.
            return CanSave;
        }

        #region Save
        public bool CanSave {
            // Disabling auto import can be saved even with errors or no other changes; Save
            // handles that case by reverting first.
            get { return AutoImportsSettings.IsRequestingDisableAutoImport
                    || (CanSaveErrorless); }
        }

        public bool CanSaveErrorless {
            get {
                lock (_analyzerListLock) {
                    // All of these must hold: something differs from the stored state, no entry or
                    // setting has errors, and at least one data type is selected.
                    return (AutoImportsSettings.HasChanges || !MatchesStoredAnalyzerList(AnalyzerList))
                        && !AnalyzerList.Any(p => p.HasErrors)
                        && !AutoImportsSettings.HasErrors
                        && AutoImportsSettings.DataTypes.Any(p => p.IsSelected);
                }
            }
        }

        /// <summary>
        /// Compares by position on IP and SerialNumber only, so a reordered list or a changed IP
        /// counts as a change, while a name or type difference alone does not.
        /// </summary>
        private bool MatchesStoredAnalyzerList(ObservableCollection<AutoImportAnalyzerVM> analyzerList) {

            if (analyzerList.Count() != _storedAnalyzerList.Count()) { return false; }

            var i = 0;
            foreach (var analyzer in analyzerList) {
                var newAnalyzer = analyzerList.ElementAtOrDefault(i);
                var oldAnalyzer = _storedAnalyzerList.ElementAtOrDefault(i);

                if (newAnalyzer.IP != oldAnalyzer.IP
                    || newAnalyzer.SerialNumber != oldAnalyzer.SerialNumber) {
                    return false;
                }
                i++;
            }
            return true;
        }

        public ICommand SaveCommand {
            get {
                return GetNotifyProperty(() =>
                       new RelayCommand(p => {
                           Save();
                       },
                       p => CanSave));
            }
        }

        private void Save() {
            // Reached without CanSaveErrorless only through a disable request: pending edits are
            // dropped and auto import is switched off, and because the list then matches the
            // snapshot, SaveAnalyzerList writes nothing.
            if (!CanSaveErrorless) {
                Revert();
                AutoImportsSettings.IsAutoImportEnabled = false;
            }
            AutoImportsSettings.SaveChangesCommand.Execute(null);
            SaveAnalyzerList();
        }

        private List<AutoImportAnalyzerVM> GetNewAnalyzers() {
            var analyzerService = new AnalyzerDataService();
            // Entries whose type and serial pair has no row in the analyzer table; the table is
            // read before the lock is taken.
            var dbAnalyzers = analyzerService.FetchAllAnalyzers();

            lock (_analyzerListLock) {
                return AnalyzerList
                                .Where(p => !dbAnalyzers.Any(db =>
                                    p.Type == db.AnalyzerTypeEnum
                                    && p.SerialNumber == db.SerialNumber))
                                .ToList();
            }
        }

        private void HandleAnalyzerChanged(object sender, EventArgs e) {
            var newAnalyzers = GetNewAnalyzers();

            // The limit is exceeded when stored analyzers plus unsaved new entries go over the
            // license count: 4 stored, license 5 and 2 new gives 6 > 5, so both new entries get
            // the error; with 1 new the total is 5, which is not over, so the error is cleared.
            var analyzerCount = new AnalyzerDataService().FetchAnalyzerCount();
            var licenseAnalyzerCount = ActiveSettings.Instance.AnalyzerLicenseCount;
            var licenseLimitReached = analyzerCount + newAnalyzers.Count > licenseAnalyzerCount;
            foreach(var analyzer in newAnalyzers) {
                analyzer.SetAnalyzerLicenseErrorEnabled(licenseLimitReached);
            }
        }

        private void SaveAnalyzerList() {
            lock (_analyzerListLock) {
                // Nothing is written while the list still matches the snapshot.
                if (!MatchesStoredAnalyzerList(AnalyzerList)) {
                    var currentAnalyzers = new AnalyzerDataService().FetchAllAnalyzers();
                    // Every existing row is first disabled and stripped of its IP, so analyzers
                    // dropped from the list stop auto-importing; the loop below re-enables those
                    // still listed.
                    currentAnalyzers.ForEach(p => {
                        p.AutoImportEnabled = false;
                        p.IpAddress = null;
                    });

                    foreach (var analyzer in AnalyzerList) {
                        // Matched by type and serial, not by IP, so moving an analyzer to another
                        // address updates its existing row.
                        var dbAnalyzer = currentAnalyzers.Where(p => p.AnalyzerTypeEnum == analyzer.Type
                            && p.SerialNumber == analyzer.SerialNumber).FirstOrDefault();

                        if (dbAnalyzer != null) {
                            dbAnalyzer.IpAddress = analyzer.IP;
                            dbAnalyzer.AutoImportEnabled = true;
                        } else {
                            // Type.Value throws if Type is null, so this relies on every listed
                            // entry having a detected type.
                            var newAnalyzer = new Analyzer {
                                SerialNumber = analyzer.SerialNumber,
                                AnalyzerTypeEnum = analyzer.Type.Value,
                                IpAddress = analyzer.IP,
                                AutoImportEnabled = true,
                                Verified = true
                            };
                            currentAnalyzers.Add(newAnalyzer);
                        }
                    }

                    var result = AnalyzerDataService.SaveAutoImportAnalyzers(currentAnalyzers, ActiveSettings.Instance.CurrentUser, null);
                    // On failure the snapshot is left unchanged, so the page still shows the edits
                    // as unsaved.
                    if (!result) {
                        DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError);
                        return;
                    }

                    #region Logging
                    // The audit text lists each entry as IP - type [serial], one per line, for
                    // both the old and the new list.
                    var oldValue = DsResources.AutoImports_AutoImportAnalyzers + ":\n";
                    oldValue += string.Join("\n", _storedAnalyzerList.Select(
                        p => p.IP + " - " + p.TypeString + " [" + p.SerialNumber + "]"));

                    var newValue = DsResources.AutoImports_AutoImportAnalyzers + ":\n";
                    newValue += string.Join("\n", AnalyzerList.Select(
                            p => p.IP + " - " + p.TypeString + " [" + p.SerialNumber + "]"));

                    AuditDataService.SaveAppAudit(DsAuditTrail.Create(DsAuditEvent.EditAutoImportAnalyzers,
                                                        ActiveSettings.Instance.CurrentUser, null, oldValue, newValue));

                    #endregion
                    // The new snapshot is built from copies so later edits do not alter it; the
                    // copies go through the IP constructor, which validates the address but does
                    // not ping.
                    _storedAnalyzerList.Clear();
                    foreach (var analyzer in AnalyzerList) {
                        var copy = new AutoImportAnalyzerVM(analyzer.IP) {
                            SerialNumber = analyzer.SerialNumber,
                            Type = analyzer.Type,
                            AnalyzerName = analyzer.AnalyzerName
                        };
                        _storedAnalyzerList.Add(copy);
                    }
                }
            }
        }

        #endregion

        #region Revert

        public bool CanRevert {
            get {
                lock (_analyzerListLock) {
                    // Unlike CanSave, this ignores errors, so invalid edits can still be
                    // discarded.
                    return AutoImportsSettings.HasChanges || !MatchesStoredAnalyzerList(AnalyzerList);
                }
            }
        }

        public ICommand RevertCommand {
            get {
                return GetNotifyProperty(() =>
                       new RelayCommand(p => {
                           Revert();
                       },
                       p => CanRevert));
            }
        }

        private void Revert() {
            AutoImportsSettings.UndoChangesCommand.Execute(null);
            RevertAnalyzerList();
        }

        public void RevertAnalyzerList() {
            lock (_analyzerListLock) {
                // Selection is remembered by type and serial because the list is rebuilt from
                // fresh copies; selected entries that were never saved disappear and are not
                // reselected.
                var oldSelection = AnalyzerList.Where(p => p.IsSelected).ToList();

                PopulateAnalyzers(_storedAnalyzerList);

                foreach (var previous in oldSelection) {
                    foreach (var newAnalyzer in AnalyzerList.Where(@new =>
                            oldSelection.Any(old => old.Type == @new.Type
                                && old.SerialNumber == @new.SerialNumber))) {
                        newAnalyzer.IsSelected = true;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds nothing beyond the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
    }
}
