/*
 * Backs a data-import dialog that imports history records either from files chosen on disk or from
 * analyzers reached over the network by IP address. Chosen files are detected one by one on a
 * background task and wrapped in ImportFileVM rows that share one synchronizer. Editing the source
 * type, analyzer type or serial number on one selected row copies that value to the other selected
 * rows. The checked data types are OR-ed into a single flag value. On accept the dialog may first
 * ask for a time zone, then runs ImportServiceController inside a progress wait. ImportAnalyzerVM
 * validates each typed IP by pinging it and querying the device for its type and serial number.
 */
using SelvaRa.Library;
using SelvaRa.Library.Progress;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Import.Common;
using SelvaRa.Services.Database;
using SelvaRa.Services.Import;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AnalyzerType = SelvaRa.Objects.Data.Constants.AnalyzerType;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    /// <summary>
    /// Overrides CanAccept and OnAccept from DialogViewModel to decide when the import may start
    /// and to run it.
    /// </summary>
    public class ImportFileDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// Re-entrancy guard, set while HandleFilePropertyChanged copies a value to other selected
        /// rows. The PropertyChanged events those writes raise then return early instead of fanning
        /// out again.
        /// </summary>
        private bool _updatingMultiSelect;
        /// <summary>
        /// Built once from the analyzers fetched in the constructor and shared by every file row.
        /// Each row connects to it when added and disconnects when removed.
        /// </summary>
        private ImportFileAnalyzerSynchronizer _synchronizer;

        public ImportFileDialogViewModel() : base(DsResources.Import_DataImport)
        {
            FileList = new System.Collections.ObjectModel.ObservableCollection<ImportFileVM>();
            AnalyzerList = new System.Collections.ObjectModel.ObservableCollection<ImportAnalyzerVM>();
            List<Analyzer> allAnalyzers = AnalyzerDataService.FetchAllHvdsdbAnalyzers();
            _synchronizer = new ImportFileAnalyzerSynchronizer(allAnalyzers);

            // All six data types start checked, so AllSelected begins as true and
            // GetSelectedDataTypes initially combines every flag.
            var types = new List<SelectableItem<ImportDataType>>();
            types.Add(new SelectableItem<ImportDataType>(ImportDataType.Data_History, DsResources.Import_Results) { IsSelected = true });
            types.Add(new SelectableItem<ImportDataType>(ImportDataType.Calibration_History, DsResources.Import_Calibrations) { IsSelected = true });
            types.Add(new SelectableItem<ImportDataType>(ImportDataType.Verification_History, DsResources.Import_Verifications) { IsSelected = true });
            types.Add(new SelectableItem<ImportDataType>(ImportDataType.Validation_History, DsResources.Import_Validations) { IsSelected = true });
            types.Add(new SelectableItem<ImportDataType>(ImportDataType.Error_History, DsResources.Import_Errors) { IsSelected = true });
            types.Add(new SelectableItem<ImportDataType>(ImportDataType.Audit_Trail, DsResources.Import_AuditTrail) { IsSelected = true });
            DataTypes = types.AsReadOnly();
            foreach (var type in DataTypes)
            {
                // Any checkbox change re-raises AllSelected so the tri-state header checkbox
                // follows it.
                type.PropertyChanged += (s, e) => OnPropertyChanged(nameof(AllSelected));
            }

            base.AddStandardButtons(true, true, false, DsResources.btn_Import);
            // Fixed at construction from the current user's permissions. OnAccept only offers the
            // time-zone prompt when this is true.
            CanChangeTimeZone = ActiveSettings.Instance.HasAnyPermissions(Permission.CustomizeImportUtcOffset);
            // File import is the default mode. CanAccept and OnAccept both branch on this flag.
            IsImportingFromFiles = true;
            CanSelectFiles = true;
        }

        public bool CanChangeTimeZone { get; }

        public bool IsImportingFromFiles { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }

        public IEnumerable<SelectableItem<ImportDataType>> DataTypes { get; }

        #region Import From Files
        public System.Collections.ObjectModel.ObservableCollection<ImportFileVM> FileList { get; }
        public ImportFileVM SelectedFile { get => GetNotifyProperty<ImportFileVM>(); set => SetNotifyProperty(value); }

        public bool CanSelectFiles { get => GetNotifyProperty<bool>(); private set => SetNotifyProperty(value); }

        /// <summary>
        /// Opens a multi-select file dialog with the import filter preselected. FilterIndex is
        /// 1-based, and the filter string lists All Files first, so index 2 picks the import entry.
        /// </summary>
        public ICommand SelectFilesCommand => GetNotifyProperty<ICommand>(() =>
                                              new RelayCommand(async (object p) =>
                                              {
                                                  var args = new OpenFileDialogEventArgs()
                                                  {
                                                      Title = DsResources.Import_SelectFiles,
                                                      Filter = $"{DsResources.FileFilter_All}|*.*|{DsResources.FileFilter_Import}|*.bak;*.tar.gz;*.enc;*.csv;*.arc",
                                                      FilterIndex = 2,
                                                      CheckFileExists = true,
                                                      Multiselect = true
                                                  };

                                                  // Nothing happens unless the dialog result equals
                                                  // true.
                                                  if (DialogEventBus.SelectFile(this, args) == true)
                                                  {
                                                      System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                                                      // The wait cursor and CanSelectFiles = false keep
                                                      // the user from starting a second selection while
                                                      // detection runs across the awaits. Both are
                                                      // restored after the loop.
                                                      CanSelectFiles = false;
                                                      // Paths already in the list are skipped. The query
                                                      // is lazy, so each filename is checked against
                                                      // FileList as it grows during the loop, which also
                                                      // drops a path picked twice.
                                                      var filenames = args.FileNames.Where(filename => !FileList.Any(file => file.FilePath == filename));

                                                      FileDetectionService fileService = new FileDetectionService();
                                                      foreach (var filename in filenames)
                                                      {
                                                          ImportFile importFile = null;
                                                          // Detection runs one file at a time on a thread-pool
                                                          // task. The await resumes on the calling context
                                                          // before FileList is touched.
                                                          await Task.Run(() => importFile = fileService.DetectImportFiles(new[] { filename }).FirstOrDefault());
                                                          // The duplicate check is repeated using the path
                                                          // reported by detection.
                                                          if (!FileList.Any(file => file.FilePath == importFile.FilePath))
                                                          {
                                                              var vm = new ImportFileVM(importFile);
                                                              // Connecting to the synchronizer and subscribing
                                                              // happen before the row is added.
                                                              // RemoveSelectedFiles undoes both.
                                                              vm.ConnectSynchronizer(_synchronizer);
                                                              vm.PropertyChanged += HandleFilePropertyChanged;
                                                              FileList.Add(vm);
                                                          }
                                                      }
                                                      CanSelectFiles = true;
                                                      System.Windows.Input.Mouse.OverrideCursor = null;
                                                  }
                                              }));

        /// <summary>
        /// Enabled only while SelectedFile is set, although the removal acts on every row whose
        /// IsSelected is true.
        /// </summary>
        public ICommand RemoveFileCommand => GetNotifyProperty<ICommand>(() =>
                                             new RelayCommand(
                                                 (p) => RemoveSelectedFiles(),
                                                 (p) => SelectedFile != null));

        /// <summary>
        /// Removes all checked rows, then selects the row now at the old SelectedFile index,
        /// clamped to the last row. Example: with 5 rows, SelectedFile at index 4 and rows 3 and 4
        /// removed, 3 rows remain, so the index becomes min(4, 2) = 2 and row 2 is selected. If the
        /// list empties, the index is -1 and nothing is selected.
        /// </summary>
        private void RemoveSelectedFiles()
        {
            int selectedIndex = FileList.IndexOf(SelectedFile);
            var selectedFiles = GetSelectedFiles();
            foreach (var file in selectedFiles)
            {
                FileList.Remove(file);
                // Unsubscribing and disconnecting stop a removed row from driving multi-select
                // edits or the shared synchronizer.
                file.PropertyChanged -= HandleFilePropertyChanged;
                file.DisconnectSynchronizer();
            }
            selectedIndex = Math.Min(selectedIndex, FileList.Count - 1);
            if (selectedIndex >= 0)
            {
                FileList[selectedIndex].IsSelected = true;
            }
        }

        private List<ImportFileVM> GetSelectedFiles() => FileList.Where(p => p.IsSelected).ToList();

        /// <summary>
        /// Propagates edits across a multi-selection. When a selected row's source type, analyzer
        /// type or serial number changes, the same value is applied to the other selected rows that
        /// can take it.
        /// </summary>
        private void HandleFilePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var changedFile = sender as ImportFileVM;
            bool changedFileIsSelected = changedFile.IsSelected;
            // Because && binds tighter than ||, a source-type change always counts. Analyzer type
            // and serial changes are ignored while the row reports SourceChangeInProgress, so
            // values it adjusts during its own source change are not pushed to others.
            bool changedPropCausesUpdates = e.PropertyName == nameof(ImportFileVM.SelectedSourceType) ||
                                            e.PropertyName == nameof(ImportFileVM.SelectedAnalyzerType) && !changedFile.SourceChangeInProgress ||
                                            e.PropertyName == nameof(ImportFileVM.AnalyzerSerialNumber) && !changedFile.SourceChangeInProgress;

            // Returns when a propagation is already running, when the changed row is not part of
            // the selection, or when another property changed.
            if (_updatingMultiSelect || !changedFileIsSelected || !changedPropCausesUpdates)
            {
                return;
            }

            // Set before writing to other rows, so their handlers hit the first check and return.
            _updatingMultiSelect = true;
            var selectedFiles = GetSelectedFiles();
            switch (e.PropertyName)
            {
                case nameof(ImportFileVM.SelectedSourceType):
                    var sourceType = changedFile.SelectedSourceType;
                    foreach (var file in selectedFiles)
                    {
                        // A row takes the new source type only if its AvailableSourceTypes
                        // contains it; other rows keep their own.
                        if (file != changedFile && file.AvailableSourceTypes.Contains(sourceType))
                        {
                            file.SelectedSourceType = sourceType;
                        }
                    }
                    break;
                case nameof(ImportFileVM.SelectedAnalyzerType):
                    var analyzerType = changedFile.SelectedAnalyzerType;
                    // Rows whose AvailableAnalyzerTypes lack the chosen type are filtered out and
                    // keep their current type.
                    foreach (var file in selectedFiles.Where(p => p.AvailableAnalyzerTypes.Contains(analyzerType)))
                    {
                        if (file != changedFile)
                        {
                            file.SelectedAnalyzerType = analyzerType;
                        }
                    }
                    break;
                case nameof(ImportFileVM.AnalyzerSerialNumber):
                    var sn = changedFile.AnalyzerSerialNumber;
                    // Serials copy only to rows with the same analyzer type value that allow
                    // editing. Example: changing the serial on an M500 row updates other selected
                    // M500 rows, but not a selected row of another type.
                    foreach (var file in selectedFiles.Where(p => p.SelectedAnalyzerType.Value == changedFile.SelectedAnalyzerType.Value))
                    {
                        if (file != changedFile && file.CanEditSerialNumber)
                        {
                            file.AnalyzerSerialNumber = sn;
                        }
                    }
                    break;
            }
            _updatingMultiSelect = false;
        }
        #endregion

        #region Import From M500

        public ImportAnalyzerVM SelectedAnalyzer { get => GetNotifyProperty<ImportAnalyzerVM>(); set => SetNotifyProperty(value); }

        /// <summary>
        /// Adds a blank row whose IP is empty; entering an IP triggers its lookup.
        /// </summary>
        public ICommand SelectAnalyzerCommand => GetNotifyProperty<ICommand>(() =>
                 new RelayCommand((p) => AnalyzerList.Add(new ImportAnalyzerVM())));

        public System.Collections.ObjectModel.ObservableCollection<ImportAnalyzerVM> AnalyzerList { get; }

        public ICommand RemoveAnalyzerCommand => GetNotifyProperty<ICommand>(() =>
                                                 new RelayCommand(
                                                     (p) => RemoveSelectedAnalyzers(),
                                                     (p) => SelectedAnalyzer != null));
        /// <summary>
        /// Uses the same removal and reselection rule as RemoveSelectedFiles. No handlers were
        /// attached to analyzer rows, so none are detached.
        /// </summary>
        private void RemoveSelectedAnalyzers()
        {
            int selectedIndex = AnalyzerList.IndexOf(SelectedAnalyzer);
            var selectedAnalyzers = GetSelectedAnalyzers();
            foreach (var analyzer in selectedAnalyzers)
            {
                AnalyzerList.Remove(analyzer);
            }
            selectedIndex = Math.Min(selectedIndex, AnalyzerList.Count - 1);
            if (selectedIndex >= 0)
            {
                AnalyzerList[selectedIndex].IsSelected = true;
            }
        }

        private List<ImportAnalyzerVM> GetSelectedAnalyzers() => AnalyzerList.Where(p => p.IsSelected).ToList();

        #endregion

        #region Import Types
        /// <summary>
        /// Tri-state: true when every type is checked, false when none is, null when mixed. The
        /// setter ignores the incoming value. It clears all types if all are currently checked and
        /// checks all otherwise, so clicking a mixed checkbox checks everything.
        /// </summary>
        public bool? AllSelected
        {
            get
            {
                int totalTypes = DataTypes.Count();
                int selectedTypes = DataTypes.Count(p => p.IsSelected);
                if (selectedTypes == totalTypes)
                {
                    return true;
                }
                else if (selectedTypes == 0)
                {
                    return false;
                }
                return null;
            }
            set
            {
                if (AllSelected == true)
                {
                    foreach (var type in DataTypes)
                    {
                        type.IsSelected = false;
                    }
                }
                else
                {
                    foreach (var type in DataTypes)
                    {
                        type.IsSelected = true;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Import is allowed only when the active list is non-empty, no row has validation errors,
        /// and at least one data type is checked.
        /// </summary>
        public override bool CanAccept()
        {
            bool canAccept = false;
            if (IsImportingFromFiles)
            {
                canAccept = FileList.Any() &&
                            !FileList.Any(p => p.HasErrors) &&
                            DataTypes.Any(p => p.IsSelected);
            }
            else
            {
                canAccept = AnalyzerList.Any() &&
                            !AnalyzerList.Any(p => p.HasErrors) &&
                            DataTypes.Any(p => p.IsSelected);
            }

            return canAccept;
        }

        protected override void OnAccept()
        {
            bool continueAction = true;
            // The prompt appears only for users allowed to change the time zone, when importing
            // files, and when at least one file is neither an M500/M500e analyzer type nor an M500
            // zip or single-file source. Example: a list of only M500 zip files skips the prompt
            // and uses the configured import time zone.
            bool haveAnalyzerFiles = CanChangeTimeZone && IsImportingFromFiles &&
                                     FileList.Any(p => p.SelectedAnalyzerType.Value != AnalyzerType.M500e &&
                                                       p.SelectedAnalyzerType.Value != AnalyzerType.M500 &&
                                                       p.SelectedSourceType.Value != ImportSourceType.M500_Zip &&
                                                       p.SelectedSourceType.Value != ImportSourceType.M500_Single_File);
            TimeZoneInfo timeZone = ActiveSettings.Instance.TimeZoneForImports;
            if (haveAnalyzerFiles)
            {
                var e = new TimeZoneDialogEventArgs(timeZone);
                // Cancelling the prompt leaves continueAction false, so no import runs and
                // base.OnAccept is not called. The time zone is read back from the event args,
                // which the prompt may have changed.
                continueAction = DialogEventBus.SelectUtcOffset(this, e);
                timeZone = e.TimeZone;
            }

            if (continueAction)
            {
                if (IsImportingFromFiles)
                {
                    // The import and the results view both receive the ImportFile objects held by
                    // the rows.
                    var importFiles = this.FileList.Select(p => p.ImportFile);
                    // The import runs inside a multi-part progress wait that supplies a
                    // cancellation token, titled with the dialog's import caption.
                    DialogEventBus.WaitForTaskWithMultiPartProgress(this, (IAggregateProgress<ProgressData> progress, System.Threading.CancellationToken cancelToken) =>
                    {
                        var controller = new ImportServiceController(progress, cancelToken);
                        controller.Import(importFiles.ToList(),
                                          timeZone,
                                          GetSelectedDataTypes(),
                                          ActiveSettings.Instance.CurrentUser);

                        ViewModelEventBus.ShowImportResults(importFiles.ToList());
                    }, DsResources.Import_DataImport);
                }
                else
                {
                    var analyzers = this.AnalyzerList.Select(p => new ImportAnalyzer(System.Net.IPAddress.Parse(p.IP), p.SerialNumber, p.Type.Value))
                                      .GroupBy(p => p.Address)
                                      .Select(p => p.First())
                                      .ToList();
                    DialogEventBus.WaitForTaskWithMultiPartProgress(this, (progress, cancelToken) =>
                    {
                        var controller = new ImportServiceController(progress, cancelToken);
                        controller.ImportFromAnalyzers(analyzers, GetSelectedDataTypes(), ActiveSettings.Instance.CurrentUser);
                        ViewModelEventBus.ShowImportResults(analyzers.ToList());
                    }, DsResources.Import_DataImport);
                }

                base.OnAccept();
            }
        }

        /// <summary>
        /// ORs the Value flags of the checked types into one ImportDataType. With none checked it
        /// stays None, which CanAccept prevents from reaching an import. Example: Results and
        /// Errors checked give Data_History | Error_History.
        /// </summary>
        private ImportDataType GetSelectedDataTypes()
        {
            ImportDataType flags = ImportDataType.None;
            foreach (var type in this.DataTypes.Where(p => p.IsSelected))
            {
                flags |= type.Value;
            }
            return flags;
        }
    }

    /// <summary>
    /// One row of a network import. The user types an IP, and the setter looks up the device and
    /// fills in its type, serial number and name, or records a validation error.
    /// </summary>
    public class ImportAnalyzerVM : ValidatedNotifier
    {
        public ImportAnalyzerVM()
        {
            this.IP = string.Empty;
        }

        public string TypeString
        {
            get
            {
                if (this.Type.HasValue)
                {
                    return Objects.Formatting.EnumNames.GetName(this.Type.Value);
                }
                // Placeholder used while no type is known, matching the serial and name after a
                // failed lookup.
                return "---";
            }
        }
        /// <summary>
        /// Setting Type also raises TypeString so its displayed text refreshes.
        /// </summary>
        public AnalyzerType? Type { get => GetNotifyProperty<AnalyzerType?>(); private set { if (SetNotifyProperty(value)) OnPropertyChanged(nameof(TypeString)); } }
        public string AnalyzerName { get => GetNotifyProperty<string>(); private set => SetNotifyProperty(value); }
        public string SerialNumber { get => GetNotifyProperty<string>(); private set => SetNotifyProperty(value); }

        public string IP
        {
            get => GetNotifyProperty<string>();
            set
            {
                // Validation and the device lookup run only when the value actually changes.
                if (SetNotifyProperty(value))
                {
                    var error = string.Empty;

                    // Requires exactly four dot-separated parts as well as a successful parse,
                    // because IPAddress.TryParse also accepts shorter forms such as "10.1" and
                    // IPv6 text.
                    if (value.Split('.').Length == 4 &&
                        System.Net.IPAddress.TryParse(value, out System.Net.IPAddress address))
                    {
                        // The ping and the device query run synchronously inside the property
                        // setter, so the caller waits on them.
                        System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
                        bool isConnected = ping.Send(address).Status == System.Net.NetworkInformation.IPStatus.Success;
                        Objects.Import.Common.ImportAnalyzer details = null;
                        if (isConnected)
                        {
                            // Details are fetched only after a successful ping. A failed ping and
                            // a null result both end in AnalyzerNotFound.
                            details = Services.Import.M500ImportService.GetAnalyzerDetails(address);
                        }
                        if (details != null)
                        {
                            Type = details.Type;
                            SerialNumber = details.SerialNumber;
                            AnalyzerDataService dataService = new AnalyzerDataService(DataSourceType.HvdsDb);
                            // The name comes from the HvdsDb analyzers, matched by serial number
                            // and numeric type id; with no match it falls back to "---".
                            AnalyzerName = Objects.Formatting.StringFormat.FallbackIfNull(dataService.FetchAllAnalyzers()
                                                                                                         .Where(p => p.SerialNumber == details.SerialNumber &&
                                                                                                                     p.AnalyzerTypeId == (int)details.Type)
                                                                                                         .FirstOrDefault()?.AnalyzerName, "---");
                        }
                        else
                        {
                            error = DsResources.Error_AnalyzerNotFound;
                        }
                    }
                    else
                    {
                        error = DsResources.Error_InvalidIPAddress;
                    }

                    // Called on success too, with an empty message.
                    SetErrors(error, "IP");

                    // On any error the detected fields are reset, so values from a previously
                    // valid IP do not remain.
                    if (!string.IsNullOrEmpty(error))
                    {
                        Type = null;
                        SerialNumber = "---";
                        AnalyzerName = "---";
                    }
                }
            }
        }

        /// <summary>
        /// Row check state, read by GetSelectedAnalyzers and set by RemoveSelectedAnalyzers to
        /// reselect a neighbour.
        /// </summary>
        public bool IsSelected { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
    }
}
