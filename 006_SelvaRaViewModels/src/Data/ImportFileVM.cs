/*
 * Wraps one ImportFile for an editable row in an import list, writing edits straight into that
 * ImportFile. Only M9 archive and M9 database files may change their source type, and only between
 * those two. The analyzer-type choices are rebuilt from the current source type. An optional
 * synchronizer, shared between files, keeps related files' analyzer types in step and can veto
 * analyzer-type edits. Every accepted edit re-runs Validate, which sets errors on the bound
 * property names.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Wpf;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.ViewModels.Events;
using SelvaRa.Services.Validation;
using SelvaRa.Localization;

namespace SelvaRa.ViewModels.Data
{
    public class ImportFileVM : ValidatedNotifier
    {
        /// <summary>
        /// Every ImportSourceType value with its display name. SelectedSourceType searches this
        /// full list even when AvailableSourceTypes shows only the two M9 entries.
        /// </summary>
        private List<SelectableItem<ImportSourceType>> _allSources;
        /// <summary>
        /// Null until ConnectSynchronizer runs. Every use goes through ?., so the row also works
        /// without one.
        /// </summary>
        private ImportFileAnalyzerSynchronizer _sync;

        public ImportFileVM(ImportFile importFile)
        {
            this.ImportFile = importFile;

            try
            {
                // Path.GetFileName throws ArgumentException on invalid path characters. Filename
                // is then left null, while FilePath keeps the raw value.
                this.Filename = System.IO.Path.GetFileName(importFile.FilePath);
            }
            catch (ArgumentException)
            {
                this.Filename = null;
            }

            this.FilePath = importFile.FilePath;
            _allSources = new List<SelectableItem<ImportSourceType>>();

            foreach (ImportSourceType source in System.Enum.GetValues(typeof(ImportSourceType)).Cast<ImportSourceType>())
                _allSources.Add(new SelectableItem<ImportSourceType>(source, EnumNames.GetName(source)));

            // Only M9 files get an editable list, and it is limited to the two M9 sources. Any
            // other file shows the full list read-only.
            if (importFile.SourceType == ImportSourceType.M9_Archive || importFile.SourceType == ImportSourceType.M9_DB)
            {
                var filteredSources = _allSources
                    .Where(p => p.Value == ImportSourceType.M9_Archive || p.Value == ImportSourceType.M9_DB)
                    .ToList();

                this.AvailableSourceTypes = filteredSources;
                this.CanEditSourceType = true;
            }
            else
            {
                this.AvailableSourceTypes = _allSources.AsReadOnly();
                this.CanEditSourceType = false;
            }

            // Must run before the selection below, because SelectedAnalyzerType looks up
            // AvailableAnalyzerTypes.
            UpdateAvailableAnalyzerTypes();

            if (!importFile.HasKnownAnalyzerType)
            {
                // Select the first available type if one was not detected.
                if (importFile.AnalyzerType == AnalyzerType.None || importFile.AnalyzerType == AnalyzerType.None)
                {
                    // This goes through the AnalyzerType setter, which writes only if
                    // CanEditAnalyzerType holds. With a single available type nothing is written.
                    SelectedAnalyzerType = AvailableAnalyzerTypes.FirstOrDefault();
                }
            }

            Validate();
        }

        internal ImportFile ImportFile { get; }

        /// <summary>
        /// Registers the file before subscribing. DisconnectSynchronizer must be called to undo
        /// both, or the synchronizer keeps a reference to this row.
        /// </summary>
        public void ConnectSynchronizer(ImportFileAnalyzerSynchronizer synchronizer)
        {
            _sync = synchronizer;

            _sync.AddFile(this.ImportFile);
            _sync.ImportFileChanged += this.HandleSyncEvent;
        }

        /// <summary>
        /// Calling this without a connected synchronizer does nothing beyond clearing the field.
        /// </summary>
        public void DisconnectSynchronizer()
        {
            if (_sync != null)
                _sync.ImportFileChanged -= this.HandleSyncEvent;
            _sync?.RemoveFile(this.ImportFile);

            _sync = null;
        }

        /// <summary>
        /// The synchronizer raises this for any of its files, so only events for this instance's
        /// ImportFile, matched by reference, refresh the row.
        /// </summary>
        private void HandleSyncEvent(object sender, ImportFileEventArgs e)
        {
            if (e.File == this.ImportFile)
            {
                this.OnPropertyChanged(nameof(this.CanEditAnalyzerType));
                this.OnPropertyChanged(nameof(this.SelectedAnalyzerType));
            }
        }

        #region Properties
        public bool IsSelected { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }

        public string Filename { get; }
        public string FilePath { get; }

        public bool CanEditSourceType { get; }
        public IEnumerable<SelectableItem<ImportSourceType>> AvailableSourceTypes
        {
            get => GetNotifyProperty< IEnumerable<SelectableItem<ImportSourceType>>>();
            private set => SetNotifyProperty(value);
        }
        public SelectableItem<ImportSourceType> SelectedSourceType
        {
            // No selection is stored; it is derived from ImportFile.SourceType each time and is
            // null if no entry matches.
            get => _allSources.FirstOrDefault(p => p.Value == ImportFile.SourceType);
            set => this.SourceType = value != null ? value.Value : ImportSourceType.None;
        }
        /// <summary>
        /// Order matters: write the source, rebuild the analyzer list, reset the analyzer type to
        /// the new source's first type, then validate. The notifications run even when editing is
        /// not allowed, so a bound combo box reverts.
        /// </summary>
        private ImportSourceType SourceType
        {
            get => this.SelectedSourceType?.Value ?? ImportSourceType.None;
            set
            {
                this.SourceChangeInProgress = true;

                if (this.CanEditSourceType)
                {
                    this.ImportFile.SourceType = value;
                    this.UpdateAvailableAnalyzerTypes();

                    // Reads SourceType after the write above, so this is the first analyzer type
                    // of the new source.
                    this.ImportFile.AnalyzerType = SourceType.AnalyzerTypes().FirstOrDefault();

                    this.Validate();
                }

                this.OnPropertyChanged(nameof(this.SourceType));
                this.OnPropertyChanged(nameof(this.SelectedSourceType));
                this.OnPropertyChanged(nameof(this.CanEditAnalyzerType));
                this.OnPropertyChanged(nameof(this.SelectedAnalyzerType));
                this.OnPropertyChanged(nameof(this.CanEditSerialNumber));
                this.OnPropertyChanged(nameof(this.AnalyzerSerialNumber));

                this.SourceChangeInProgress = false;
            }
        }
        /// <summary>
        /// True only while the SourceType setter runs.
        /// </summary>
        internal bool SourceChangeInProgress { get; private set; }

        /// <summary>
        /// All three must hold. With no synchronizer the first is true, and with only one available
        /// type the answer is false.
        /// </summary>
        public bool CanEditAnalyzerType => 
            (_sync?.CanChangeAnalyzerType(this.ImportFile) ?? true) &&
            !this.ImportFile.HasKnownAnalyzerType && 
            this.AvailableAnalyzerTypes.Count() > 1;

        public IEnumerable<SelectableItem<AnalyzerType>> AvailableAnalyzerTypes
        {
            get => GetNotifyProperty<IEnumerable<SelectableItem<AnalyzerType>>>();
            private set => SetNotifyProperty(value);
        }
        public SelectableItem<AnalyzerType> SelectedAnalyzerType
        {
            // Null when the file's analyzer type is not among the types offered for its source.
            get => this.AvailableAnalyzerTypes.FirstOrDefault(p => p.Value == this.ImportFile.AnalyzerType);
            set => this.AnalyzerType = value != null ? value.Value : AnalyzerType.None;
        }
        private AnalyzerType AnalyzerType
        {
            get => this.ImportFile.AnalyzerType;
            set
            {
                if (this.CanEditAnalyzerType)
                {
                    this.ImportFile.AnalyzerType = value;

                    this.Validate();

                    // Runs after the write and validation, so related files copy an already
                    // validated value.
                    this._sync?.SyncRelatedFilesAnalyzerType(this.ImportFile);
                }

                this.OnPropertyChanged(nameof(this.SelectedAnalyzerType));
                this.OnPropertyChanged(nameof(this.CanEditSerialNumber));
            }
        }

        /// <summary>
        /// A serial number detected from the file can't be overwritten.
        /// </summary>
        public bool CanEditSerialNumber => !this.ImportFile.HasKnownSerialNumber;
        public string AnalyzerSerialNumber
        {
            // Until an analyzer type is chosen, the serial number is shown as the localized "auto"
            // text instead of the stored one. Validation receives this same text.
            get => this.AnalyzerType != AnalyzerType.None ? 
                this.ImportFile.AnalyzerSerialNumber : DsResources.Import_Auto;
            set
            {
                if (this.CanEditSerialNumber)
                {
                    this.ImportFile.AnalyzerSerialNumber = value;

                    this.Validate();

                    // A serial number change can affect the analyzer type, so the synchronizer is
                    // told about this file.
                    this._sync?.SyncSingleFileAnalyzerType(this.ImportFile);
                }

                // Raised even when the edit is ignored, so the bound text box shows the stored
                // value again.
                this.OnPropertyChanged(nameof(this.AnalyzerSerialNumber));
            }
        }
        #endregion

        #region Methods
        private void UpdateAvailableAnalyzerTypes()
        {
            List<SelectableItem<AnalyzerType>> availableAnalyzers = new List<SelectableItem<AnalyzerType>>();

            // The None entry's label depends on the source: the M9-series text for M9 archives,
            // "All" for the M9 database, and "Unknown" for any other source. Other types use their
            // enum display names.
            foreach (var analyzerType in SourceType.AnalyzerTypes())
            {
                if (analyzerType == AnalyzerType.None)
                {
                    if (SourceType == ImportSourceType.M9_Archive || SourceType == ImportSourceType.M9_Archive)
                        availableAnalyzers.Add(new SelectableItem<AnalyzerType>(analyzerType, DsResources.Import_M9Series));
                    else if (SourceType == ImportSourceType.M9_DB || SourceType == ImportSourceType.M9_DB)
                        availableAnalyzers.Add(new SelectableItem<AnalyzerType>(analyzerType, DsResources.All));
                    else    
                        availableAnalyzers.Add(new SelectableItem<AnalyzerType>(analyzerType, DsResources.Unknown));
                }
                else
                {
                    availableAnalyzers.Add(new SelectableItem<AnalyzerType>(analyzerType, EnumNames.GetName(analyzerType)));
                }
            }

            this.AvailableAnalyzerTypes = availableAnalyzers.AsReadOnly();
        }

        private void Validate()
        {
            string error;

            ImportFileValidation.ValidateFilePath(this.FilePath, out error);
            this.SetErrors(error, nameof(this.FilePath));

            // The file's own SourceTypeError is used only when the generic source-type check
            // passes, so a generic error takes priority.
            ImportFileValidation.ValidateSourceType(this.SourceType, out error);
            if (String.IsNullOrEmpty(error))
            {
                if (this.ImportFile?.HasSourceError ?? false)
                    error = this.ImportFile.SourceTypeError;
            }

            this.SetErrors(error, nameof(this.SelectedSourceType));

            ImportFileValidation.ValidateAnalyzerType(this.AnalyzerType, this.SourceType, out error);
            this.SetErrors(error, nameof(this.SelectedAnalyzerType));

            ImportFileValidation.ValidateSerialNumber(this.AnalyzerSerialNumber, this.SourceType, out var errors);
            this.SetErrors(errors, nameof(this.AnalyzerSerialNumber));
        }
        #endregion
    }
}
