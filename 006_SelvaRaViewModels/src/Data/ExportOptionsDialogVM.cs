using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Security;
using System.Windows.Input;
using SelvaRa.Library;
using SelvaRa.Library.Wpf;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Events;
using SelvaRa.Localization;
using SelvaRa.Objects.Export;
using SelvaRa.Services.Export;
using SelvaRa.Services.Validation;
using Settings = SelvaRa.Objects.Application.Settings;

namespace SelvaRa.ViewModels.Data {
    /// <summary>
    /// View model for exporting dialog
    /// </summary>
    public class ExportOptionsDialogVM : DialogViewModel {
        /// <summary>
        /// Static, so the formats accepted in one dialog become the starting selection of the next
        /// dialog in the same process. It is null until the first accept.
        /// </summary>
        private static ExportFormat? _lastSelectedFormats;
        private ExportOptionDialogEventArgs _options;
        private ExportFormatsWrapper _formats;
        public ExportOptionsDialogVM(ExportOptionDialogEventArgs options, System.Threading.CancellationTokenSource cancellationSource = null) : base(options.Title, cancellationSource) {
            SelectableItem<EncryptionMode> createMode(EncryptionMode mode) {
                return new SelectableItem<EncryptionMode>(mode, EnumNames.GetName(mode));
            }
            this.Header = options.Header;
            // Only these two modes are offered to the user, each labelled with its localized enum
            // name.
            this.AvailableEncryptionModes = (new List<SelectableItem<EncryptionMode>>() { createMode(EncryptionMode.ReadOnly), createMode(EncryptionMode.Full) }).AsReadOnly();
            this._options = options;
            // The defaults go into the options, not into the password properties. The password
            // boxes therefore start empty, and the "existing password" flags below are derived
            // from these defaults.
            options.ExcelPassword = ExportServiceFacade.GetDefaultExcelPassword();
            options.PdfPassword = ExportServiceFacade.GetDefaultPdfPassword();
            var settings = Settings.ActiveSettings.Instance;
            var mask = options.FormatMask;
            var availableFormats = settings.EnabledExportTypes & mask;
            // Worked example: with available formats Text|Csv|Pdf and a last choice of Csv|Excel,
            // the selection becomes Csv, because Excel is no longer available. With no earlier
            // choice, every available format starts selected.
            var selectableFormats = (_lastSelectedFormats ?? availableFormats) & availableFormats & mask;
            // If the last choice shares no format with what is available now, fall back to
            // selecting every available format so the dialog does not open with nothing ticked.
            if (selectableFormats == ExportFormat.None) {
                selectableFormats = availableFormats;
            }
            this._formats = new ExportFormatsWrapper(selectableFormats);

            var availableWrapper = new ExportFormatsWrapper(availableFormats);
            this.ShowTextOption = availableWrapper.IsTextSelected;
            this.ShowCsvOption = availableWrapper.IsCsvSelected;
            this.ShowJpgOption = availableWrapper.IsJpgSelected;
            this.ShowPngOption = availableWrapper.IsPngSelected;
            this.ShowExcelOption = availableWrapper.IsExcelSelected;
            this.ShowEncryptedExcelOption = availableWrapper.IsEncryptedExcelSelected;
            this.ShowPdfOption = availableWrapper.IsPdfSelected;
            this.ShowEncryptedPdfOption = availableWrapper.IsEncryptedPdfSelected;
            // The same Export permission gates both format selection and password editing.
            this.CanSelectOutputTypes = settings.HasPermission(Permission.CustomizeUserExportTypes);

            this.CanEditPrefix = settings.HasPermission(Permission.CustomizeUserExportPrefix);
            this.Prefix = _options.Prefix;

            // Blank folders in the settings fall back to the user's documents folder.
            var fallbackFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string getPath(string defaultPath) {
                return !String.IsNullOrWhiteSpace(defaultPath) ? defaultPath : fallbackFolder;
            }
            // Set to true so the path setters below actually store the initial values, since
            // setPath ignores writes while this is false. The real permission is applied only
            // after the paths are filled in.
            this.CanEditPaths = true;
            this.TextExportPath = _options.TextPath = getPath(settings.TextExportPath);
            this.CsvExportPath = _options.CsvPath = getPath(settings.CsvExportPath);
            this.JpgExportPath = _options.JpgPath = getPath(settings.JpgExportPath);
            this.PngExportPath = _options.PngPath = getPath(settings.PngExportPath);
            this.ExcelExportPath = _options.ExcelPath = getPath(settings.ExcelExportPath);
            this.ExcelEncryptedExportPath = _options.EncryptedExcelPath = getPath(settings.ExcelEncryptedExportPath);
            this.PdfExportPath = _options.PdfPath = getPath(settings.PdfExportPath);
            this.PdfEncryptedExportPath = _options.EncryptedPdfPath = getPath(settings.PdfEncryptedExportPath);
            // Must stay after the path assignments above. Moving it earlier would make a user
            // without the permission see empty paths, or the default folder through getPath.
            this.CanEditPaths = settings.HasPermission(Permission.CustomizeUserExportPath);

            // determine if we can change export passwords
            this.CanEditExportPasswords = settings.HasPermission(Permission.CustomizeUserExportTypes);
            // True when a default password exists. Validation then accepts an empty Excel password
            // box, and OnAccept keeps the default.
            this.HasExistingExcelPassword = (_options.ExcelPassword?.Length > 0);
            this.ExcelEncryptionMode = settings.ExcelEncryptionMode;
            this.HasExistingPdfPassword = (_options.PdfPassword?.Length > 0);
            this.PdfEncryptionMode = settings.PdfEncryptionMode;

            // Document exports label the accept button "Save"; all other file types label it
            // "Export".
            var acceptText = options.FileType == ExportFileType.Document
                ? DsResources.btn_Save
                : DsResources.btn_Export;
            // Validate runs last, after every property it reads has been initialised, so the first
            // accept state reflects the loaded settings.
            this.AddStandardButtons(true, true, false, acceptText, null, null);
            this.Validate();
        }
        #region main
        /// <summary>
        /// Gets the value used to create a header on the dialog
        /// </summary>
        public string Header { get; }
        #endregion
        #region Data Prefix
        /// <summary>
        /// Gets whether the prefix can be modified
        /// </summary>
        public bool CanEditPrefix { get; }
        /// <summary>
        /// Gets or sets the export prefix
        /// </summary>
        public string Prefix {
            get => this.GetNotifyProperty<string>();
            set {
                this.SetNotifyProperty(value);
                this.Validate();
            }
        }
        #endregion
        #region Output Types
        /// <summary>
        /// Gets whether the export formats can be selected
        /// </summary>
        public bool CanSelectOutputTypes { get; }
        /// <summary>
        /// Gets whether the "Text" format can be be shown in the UI
        /// </summary>
        public bool ShowTextOption { get; }
        /// <summary>
        /// Gets whether the "Csv" format can be be shown in the UI
        /// </summary>
        public bool ShowCsvOption { get; }
        /// <summary>
        /// Gets whether the "Jpg" format can be be shown in the UI
        /// </summary>
        public bool ShowJpgOption { get; }
        /// <summary>
        /// Gets whether the "Png" format can be be shown in the UI
        /// </summary>
        public bool ShowPngOption { get; }
        /// <summary>
        /// Gets whether the "Excel" format can be be shown in the UI
        /// </summary>
        public bool ShowExcelOption { get; }
        /// <summary>
        /// Gets whether the "EncryptedExcel" format can be be shown in the UI
        /// </summary>
        public bool ShowEncryptedExcelOption { get; }
        /// <summary>
        /// Gets whether the "Pdf" format can be be shown in the UI
        /// </summary>
        public bool ShowPdfOption { get; }
        /// <summary>
        /// Gets whether the "EncryptedPdf" format can be be shown in the UI
        /// </summary>
        public bool ShowEncryptedPdfOption { get; }
        /// <summary>
        /// Gets or sets whether "Text" is selected
        /// </summary>
        public bool IsTextSelected {
            get => _formats.IsTextSelected;
            set {
                // The change notification is raised even when the write is refused, so a bound
                // checkbox reads the unchanged value back and reverts.
                if(CanSelectOutputTypes) _formats.IsTextSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets whether "Csv" is selected
        /// </summary>
        public bool IsCsvSelected {
            get => _formats.IsCsvSelected;
            set {
                if(CanSelectOutputTypes) _formats.IsCsvSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets whether "Jpg" is selected
        /// </summary>
        public bool IsJpgSelected {
            get => _formats.IsJpgSelected;
            set {
                if(CanSelectOutputTypes) _formats.IsJpgSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets whether "Png" is selected
        /// </summary>
        public bool IsPngSelected {
            get => _formats.IsPngSelected;
            set {
                if(CanSelectOutputTypes) _formats.IsPngSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets whether "Excel" is selected
        /// </summary>
        public bool IsExcelSelected {
            get => _formats.IsExcelSelected;
            set {
                if(CanSelectOutputTypes) _formats.IsExcelSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets whether "EncryptedExcel" is selected
        /// </summary>
        public bool IsEncryptedExcelSelected {
            get => _formats.IsEncryptedExcelSelected;
            set {
                if(CanSelectOutputTypes) _formats.IsEncryptedExcelSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets whether "Pdf" is selected
        /// </summary>
        public bool IsPdfSelected
        {
            get => _formats.IsPdfSelected;
            set {
                if(CanSelectOutputTypes) _formats.IsPdfSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets whether "EncryptedPdf" is selected
        /// </summary>
        public bool IsEncryptedPdfSelected {
            get => _formats.IsEncryptedPdfSelected;
            set {
                if(CanSelectOutputTypes) _formats.IsEncryptedPdfSelected = value;
                this.OnPropertyChanged();
                this.Validate();
            }
        }
        #endregion
        #region Paths
        /// <summary>
        /// Gets whether the export paths can be edited
        /// </summary>
        public bool CanEditPaths { get; }
        /// <summary>
        /// Gets or sets the "Text" export path
        /// </summary>
        public string TextExportPath {
            get => getPath();
            set => setPath(value);
        }
        /// <summary>
        /// Gets or sets the "Csv" export path
        /// </summary>
        public string CsvExportPath {
            get => getPath();
            set => this.setPath(value);
        }
        /// <summary>
        /// Gets or sets the "Jpg" export path
        /// </summary>
        public string JpgExportPath {
            get => getPath();
            set => setPath(value);
        }
        /// <summary>
        /// Gets or sets the "Png" export path
        /// </summary>
        public string PngExportPath {
            get => getPath();
            set => setPath(value);
        }
        /// <summary>
        /// Gets or sets the "Excel" export path
        /// </summary>
        public string ExcelExportPath {
            get => getPath();
            set => setPath(value);
        }
        /// <summary>
        /// Gets or sets the "EncryptedExcel" export path
        /// </summary>
        public string ExcelEncryptedExportPath {
            get => getPath();
            set => setPath(value);
        }
        /// <summary>
        /// Gets or sets the "Pdf" export path
        /// </summary>
        public string PdfExportPath {
            get => getPath();
            set => this.setPath(value);
        }
        /// <summary>
        /// Gets or sets the "EncryptedPdf" export path
        /// </summary>
        public string PdfEncryptedExportPath {
            get => getPath();
            set => setPath(value);
        }
        /// <summary>
        /// Gets the command to browse for the "Text" export path
        /// </summary>
        public ICommand BrowseTextPathCommand {
            get { 
                // The command is created once and then cached in the notify store under this
                // property's name. NotifyType.None stores it without raising a change
                // notification.
                var result = this.GetNotifyProperty<ICommand>();
                if(result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.TextExportPath;
                        // The dialog title names the format whose folder is being chosen.
                        if(this.SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Text), ref folder))
                            this.TextExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the command to browse for the "Csv" export path
        /// </summary>
        public ICommand BrowseCsvExportPathCommand {
            get { 
                var result = this.GetNotifyProperty<ICommand>();
                if(result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.CsvExportPath;
                        if(this.SelectFolder(String.Format(DsResources.Settings_SelectXFolder, DsResources.Csv), ref folder))
                            this.CsvExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the command to browse for the "Pdf" export path
        /// </summary>
        public ICommand BrowsePdfExportPathCommand {
            get {
                var result = this.GetNotifyProperty<ICommand>();
                if (result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.PdfExportPath;
                        if (this.SelectFolder(String.Format(DsResources.Settings_SelectXFolder, DsResources.Pdf), ref folder))
                            this.PdfExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the command to browse for the "Jpg" export path
        /// </summary>
        public ICommand BrowseJpgPathCommand {
            get { 
                var result = this.GetNotifyProperty<ICommand>();
                if(result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.JpgExportPath;
                        if(this.SelectFolder(String.Format(DsResources.Settings_SelectXFolder, DsResources.Jpg), ref folder))
                            this.JpgExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the command to browse for the "Png" export path
        /// </summary>
        public ICommand BrowsePngPathCommand {
            get { 
                var result = this.GetNotifyProperty<ICommand>();
                if(result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.PngExportPath;
                        if(this.SelectFolder(String.Format(DsResources.Settings_SelectXFolder, DsResources.Png), ref folder))
                            this.PngExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the command to browse for the "EncryptedPdf" export path
        /// </summary>
        public ICommand BrowsePdfEncryptedExportPathCommand {
            get {
                var result = this.GetNotifyProperty<ICommand>();
                if (result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.PdfEncryptedExportPath;
                        if (this.SelectFolder(String.Format(DsResources.Settings_SelectXFolder, DsResources.Settings_PasswordProtectedPdf), ref folder))
                            this.PdfEncryptedExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the command to browse for the "Excel" export path
        /// </summary>
        public ICommand BrowseExcelExportPathCommand {
            get { 
                var result = this.GetNotifyProperty<ICommand>();
                if(result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.ExcelExportPath;
                        if(this.SelectFolder(String.Format(DsResources.Settings_SelectXFolder, DsResources.Excel), ref folder))
                            this.ExcelExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        /// <summary>
        /// Gets the command to browse for the "EncryptedExcel" export path
        /// </summary>
        public ICommand BrowseExcelEncryptedExportPathCommand {
            get { 
                var result = this.GetNotifyProperty<ICommand>();
                if(result == null) {
                    result = new RelayCommand(p => {
                        var folder = this.ExcelEncryptedExportPath;
                        if(this.SelectFolder(String.Format(DsResources.Settings_SelectXFolder, DsResources.Settings_PasswordProtectedExcel), ref folder))
                            this.ExcelEncryptedExportPath = folder;
                    });
                    this.SetNotifyProperty(result, SelvaRa.Library.Notifier.NotifyType.None);
                }
                return result;
            }
        }
        private bool SelectFolder(string title, ref string folder) {
            // prompt user
            var dlgEventArgs = new SelectFolderDialogEventArgs();
            dlgEventArgs.Description =  title;
            // The stored path may contain expandable parts. The folder picker receives the
            // expanded form, and the picked path is written back as returned.
            dlgEventArgs.SelectedPath = folder.ExpandPath();
            // Compared with true because the result is nullable. A cancelled or closed picker
            // leaves the folder unchanged.
            if(DialogEventBus.SelectFolder(this, dlgEventArgs) == true){
                folder = dlgEventArgs.SelectedPath;
                return true;
            }
            return false;
        }
        #endregion
        #region Passwords
        /// <summary>
        /// Gets whether the export passwords can be edited
        /// </summary>
        public bool CanEditExportPasswords { get; }
        /// <summary>
        /// Gets the available encryption modes
        /// </summary>
        public IEnumerable<SelectableItem<EncryptionMode>> AvailableEncryptionModes { get; }
        /// <summary>
        /// Gets whether an existing Excel Password exists
        /// </summary>
        public bool HasExistingExcelPassword { get; }
        /// <summary>
        /// Gets or sets the Excel Password
        /// </summary>
        public SecureString ExcelPassword {
            get => this.GetNotifyProperty<SecureString>();
            set {
                this.SetNotifyProperty(value);
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets the selected EncryptionMode for the current ExcelPassword
        /// </summary>
        public EncryptionMode ExcelEncryptionMode {
            get => this.GetNotifyProperty<EncryptionMode>();
            set => this.SetNotifyProperty(value);
        }
        /// <summary>
        /// Gets whether an existing Pdf Password exists
        /// </summary>
        public bool HasExistingPdfPassword { get; }
        /// <summary>
        /// Gets or sets the Pdf Password
        /// </summary>
        public SecureString PdfPassword {
            get => this.GetNotifyProperty<SecureString>();
            set {
                this.SetNotifyProperty(value);
                this.Validate();
            }
        }
        /// <summary>
        /// Gets or sets the selected EncryptionMode for the current PdfPassword
        /// </summary>
        public EncryptionMode PdfEncryptionMode {
            get => this.GetNotifyProperty<EncryptionMode>();
            set => this.SetNotifyProperty(value);
        }
        #endregion      
        #region Methods
        /// <summary>
        /// Determines whether the Accept action can be performed on the dialog
        /// </summary>
        /// <returns>Returns whether the Accept action can be performed on the dialog</returns>
        public override bool CanAccept() {
            // At least one format has to be selected, in addition to there being no validation
            // errors.
            return !this.HasErrors
                && _formats.Formats != ExportFormat.None;
        }
        /// <summary>
        /// Performs the Accept operation on the dialog
        /// </summary>
        protected override void OnAccept() {
            // Fields the user had no permission to edit are not copied back, so the options keep
            // the values they came in with.
            if(this.CanEditPrefix) _options.Prefix = this.Prefix;
            _options.SelectedFormat = this._formats.Formats;
            if(this.CanEditPaths) {
                // Paths are trimmed only when they are copied into the options. The view model
                // keeps whatever the user typed.
                _options.TextPath = this.TextExportPath?.Trim();
                _options.CsvPath = this.CsvExportPath?.Trim();
                _options.JpgPath = this.JpgExportPath?.Trim();
                _options.PngPath = this.PngExportPath?.Trim();
                _options.ExcelPath = this.ExcelExportPath?.Trim();
                _options.EncryptedExcelPath = this.ExcelEncryptedExportPath?.Trim();
                _options.PdfPath = this.PdfExportPath?.Trim();
                _options.EncryptedPdfPath = this.PdfEncryptedExportPath?.Trim();
            }
            if(this.CanEditExportPasswords) {
                // Only a non-empty entry replaces the password. An empty or null box leaves the
                // default from the constructor in place.
                if(this.ExcelPassword?.Length > 0) _options.ExcelPassword = this.ExcelPassword;
                _options.ExcelEncryptionMode = this.ExcelEncryptionMode;
                if(this.PdfPassword?.Length > 0) _options.PdfPassword = this.PdfPassword;
                _options.PdfEncryptionMode = this.PdfEncryptionMode;
            }
            // Recorded only on accept, so cancelling the dialog does not change the next dialog's
            // starting selection.
            _lastSelectedFormats = _options.SelectedFormat;
            base.OnAccept();
        }

        /// <summary>
        /// The backing value is stored under the calling property's name. When paths cannot be
        /// edited and nothing is stored, the service default folder is shown instead of an empty
        /// field.
        /// </summary>
        private string getPath([CallerMemberName] string propertyName = "") { 
            var result = this.GetNotifyProperty<string>(propertyName);
            if (String.IsNullOrWhiteSpace(result) && !this.CanEditPaths) {
                result = ExportServiceFacade.GetDefaultFolder();
            }
            return result;
        }
        /// <summary>
        /// Writes are dropped silently when paths are not editable. The return value is what
        /// SetNotifyProperty reports, or false when the write was refused.
        /// </summary>
        private bool setPath(string value, [CallerMemberName] string propertyName = "") {
            var result = false;
            if(CanEditPaths) {
                result = this.SetNotifyProperty(value, propertyName: propertyName);
                // Revalidates after every accepted change, because a path's error depends on
                // whether its format is selected.
                Validate();
            }
            return result;
        }
        /// <summary>
        /// Only the path's syntax and form are checked here (checkWrite is false), so a folder the
        /// user cannot write to still passes at this point.
        /// </summary>
        private void ValidatePath(string exportPath, out string error) {
            error = null;
            SettingsValidation.ValidateExportPath(exportPath?.Trim(), out error);
            // When DataGuard is on and the user has none of the path permissions, a hint to
            // contact the administrator is appended to any error, since that user cannot correct
            // the path.
            if (Settings.ActiveSettings.Instance.IsDataGuardEnabled
                && !String.IsNullOrWhiteSpace(error)
                && !Settings.ActiveSettings.Instance.HasAnyPermissions(Permission.CustomizeUserExportPath)) {
                error += "  " + DsResources.Export_ContactAdminToSetupPaths;
            }
        }
        /// <summary>
        /// Rebuilds every error on each call. An unselected format gets a null error, which removes
        /// any earlier error for its path, so a bad path on an unticked format never blocks accept.
        /// </summary>
        private void Validate() {
            IEnumerable<string> prefixErrors = null;
            // Prefix is trimmed before validation, so leading or trailing spaces are not counted
            // against it.
            SettingsValidation.ValidateExportPrefix(this.Prefix.Trim(), out prefixErrors);
            this.SetErrors(prefixErrors, nameof(this.Prefix));

            string textExportPathError = null;
            if(this.IsTextSelected) ValidatePath(this.TextExportPath, out textExportPathError);
            this.SetErrors(textExportPathError, nameof(this.TextExportPath));

            string csvExportPathError = null;
            if(this.IsCsvSelected) ValidatePath(this.CsvExportPath, out csvExportPathError);
            this.SetErrors(csvExportPathError, nameof(this.CsvExportPath));

            string jpgExportPathError = null;
            if(this.IsJpgSelected) ValidatePath(this.JpgExportPath, out jpgExportPathError);
            this.SetErrors(jpgExportPathError, nameof(this.JpgExportPath));

            string pngExportPathError = null;
            if(this.IsPngSelected) ValidatePath(this.PngExportPath, out pngExportPathError);
            this.SetErrors(pngExportPathError, nameof(this.PngExportPath));

            string excelExportPathError = null;
            if(this.IsExcelSelected) ValidatePath(this.ExcelExportPath, out excelExportPathError);
            this.SetErrors(excelExportPathError, nameof(this.ExcelExportPath));

            string pdfExportPathError = null;
            if(this.IsPdfSelected) ValidatePath(this.PdfExportPath, out pdfExportPathError);
            this.SetErrors(pdfExportPathError, nameof(this.PdfExportPath));

            string encryptedExcelPathError = null;
            string excelPasswordError = null;
            // The encrypted formats also validate their password, and both errors are set or
            // cleared together with the path error.
            if(this.IsEncryptedExcelSelected) {
                ValidatePath(this.ExcelEncryptedExportPath, out encryptedExcelPathError);
                // With an existing password and an empty box, the existing password is kept and no
                // check runs. Typing anything makes the new value subject to the password rules.
                if(!this.HasExistingExcelPassword || this.ExcelPassword?.Length > 0)
                    SettingsValidation.ValidatePassword(this.ExcelPassword, out excelPasswordError);
            }
            this.SetErrors(encryptedExcelPathError, nameof(this.ExcelEncryptedExportPath));
            this.SetErrors(excelPasswordError, nameof(this.ExcelPassword));

            string encryptedPdfPathError = null;
            string pdfPasswordError = null;
            if(this.IsEncryptedPdfSelected) {
                ValidatePath(this.PdfEncryptedExportPath, out encryptedPdfPathError);
                // Same rule as for Excel: an empty box keeps the existing PDF password.
                if(!this.HasExistingPdfPassword || this.PdfPassword?.Length > 0)
                    SettingsValidation.ValidatePassword(this.PdfPassword, out pdfPasswordError);
            }
            this.SetErrors(encryptedPdfPathError, nameof(this.PdfEncryptedExportPath));
            this.SetErrors(pdfPasswordError, nameof(this.PdfPassword));
        }
        #endregion
    }
}
