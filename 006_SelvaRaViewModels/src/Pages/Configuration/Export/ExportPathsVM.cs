/*
 * Lets the user edit eight export folder paths, one per output format, held in the inherited
 * _selected ExportPathSettings. Each path property writes straight into _selected, raises its own
 * change and then re-validates all eight, so the errors for every path stay current after any
 * edit. Each browse command is built on first read and seeds a folder dialog with the current
 * path. The chosen folder goes back through the same property, so dialog picks are validated like
 * typed text. ApplyValues trims the paths and turns null into an empty string while copying, then
 * validates and signals everything; the group maps to AppSettings.ExportPaths.
 */
using SelvaRa.Library;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Validation;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Configuration.Export
{
    public class ExportPathsVM : AppSettingsGroup<ExportPathSettings>
    {
        /// <summary>
        /// The header is fixed to the Settings_DefaultExportPaths resource; only the service and
        /// the source come from the caller.
        /// </summary>
        public ExportPathsVM(ISettingsService service, AppSettingsSource source)
            : base(DsResources.Settings_DefaultExportPaths, service, source) { }

        /// <summary>
        /// Overridden to false for every instance of this group.
        /// </summary>
        public override bool HasDefaults => false;

        #region Commands

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowseTextPathCommand
        {
            get
            {
                // The command is kept in the base's notify-property store and built only when that
                // lookup returns null, so each later read returns the same RelayCommand instance.
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    notify = new RelayCommand(p =>
                    {
                        // Copying the current path into a local lets the dialog open at it and
                        // gives SelectFolder a ref target; the property is assigned only when a
                        // folder was picked, so cancelling leaves the path and its errors
                        // unchanged.
                        string folder = TextExportPath;

                        // The format name fills the placeholder in Settings_SelectXFolder to title
                        // the dialog, here with DsResources.Text.
                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Text), ref folder))
                            TextExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                // Returning the cached instance keeps bindings on the same command object across
                // reads.
                return notify;
            }
        }

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowseCsvExportPathCommand
        {
            get
            {
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    notify = new RelayCommand(p =>
                    {
                        string folder = CsvExportPath;

                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Csv), ref folder))
                            CsvExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                return notify;
            }
        }

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowsePdfExportPathCommand
        {
            get
            {
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    // Same lazy pattern as the other browse commands; only the title resource and
                    // the property written differ, here the PDF path.
                    notify = new RelayCommand(p =>
                    {
                        string folder = PdfExportPath;

                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Pdf), ref folder))
                            PdfExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                return notify;
            }
        }

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowseJpgPathCommand
        {
            get
            {
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    notify = new RelayCommand(p =>
                    {
                        string folder = JpgExportPath;

                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Jpg), ref folder))
                            JpgExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                return notify;
            }
        }

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowsePngPathCommand
        {
            get
            {
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    notify = new RelayCommand(p =>
                    {
                        string folder = PngExportPath;

                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Png), ref folder))
                            PngExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                return notify;
            }
        }

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowsePdfEncryptedExportPathCommand
        {
            get
            {
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    notify = new RelayCommand(p =>
                    {
                        string folder = PdfEncryptedExportPath;

                        // The title comes from Settings_PasswordProtectedPdf rather than a format
                        // name, and a picked folder goes to PdfEncryptedExportPath.
                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Settings_PasswordProtectedPdf), ref folder))
                            PdfEncryptedExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                return notify;
            }
        }

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowseExcelExportPathCommand
        {
            get
            {
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    notify = new RelayCommand(p =>
                    {
                        string folder = ExcelExportPath;

                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Excel), ref folder))
                            ExcelExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                return notify;
            }
        }

        /// <summary>
        /// Gets the command for browsing for folder paths
        /// </summary>
        public ICommand BrowseExcelEncryptedExportPathCommand
        {
            get
            {
                var notify = GetNotifyProperty<ICommand>();

                if (notify is null)
                {
                    // Titled with Settings_PasswordProtectedExcel; a picked folder goes to
                    // ExcelEncryptedExportPath and is validated with the rest.
                    notify = new RelayCommand(p =>
                    {
                        string folder = ExcelEncryptedExportPath;

                        if (SelectFolder(string.Format(DsResources.Settings_SelectXFolder, DsResources.Settings_PasswordProtectedExcel), ref folder))
                            ExcelEncryptedExportPath = folder;
                    });

                    SetNotifyProperty(notify);
                }

                return notify;
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// Stores the value untrimmed; trimming happens only in Validate and ApplyValues, so the
        /// box keeps what the user typed while leading and trailing spaces do not affect
        /// validation.
        /// </summary>
        public string TextExportPath
        {
            get => _selected.TextExportPath;
            set
            {
                _selected.TextExportPath = value;
                OnPropertyChanged();

                // Validate re-checks all eight paths, not just this one, after the change has been
                // raised.
                Validate();
            }
        }

        public string CsvExportPath
        {
            get => _selected.CsvExportPath;
            set
            {
                _selected.CsvExportPath = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string JpgExportPath
        {
            get => _selected.JpgExportPath;
            set
            {
                _selected.JpgExportPath = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string PngExportPath
        {
            get => _selected.PngExportPath;
            set
            {
                _selected.PngExportPath = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string PdfExportPath
        {
            get => _selected.PdfExportPath;
            set
            {
                _selected.PdfExportPath = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string PdfEncryptedExportPath
        {
            get => _selected.PdfEncryptedExportPath;
            set
            {
                _selected.PdfEncryptedExportPath = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string ExcelExportPath
        {
            get => _selected.ExcelExportPath;
            set
            {
                _selected.ExcelExportPath = value;
                OnPropertyChanged();

                Validate();
            }
        }

        public string ExcelEncryptedExportPath
        {
            get => _selected.ExcelEncryptedExportPath;
            set
            {
                _selected.ExcelEncryptedExportPath = value;
                OnPropertyChanged();

                Validate();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Prompts the user to select a folder directory
        /// </summary>
        /// <returns>true if a folder was selected, otherwise false</returns>
        private bool SelectFolder(string title, ref string folder)
        {
            // The dialog arguments carry the title and starting folder in, and the same object
            // carries the chosen path back out.
            var args = new SelectFolderDialogEventArgs
            {
                Description = title,
                SelectedPath = folder
            };

            // Only an exact true result counts as a pick; any other result leaves the ref folder
            // as it was and returns false.
            if (DialogEventBus.SelectFolder(this, args) == true)
            {
                folder = args.SelectedPath;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Signal all properties that their values have changed
        /// </summary>
        protected override void SignalAll()
        {
            // Names are listed by hand, so a new path property has to be added here as well as to
            // Validate and ApplyValues.
            OnPropertyChanged(nameof(TextExportPath));
            OnPropertyChanged(nameof(CsvExportPath));
            OnPropertyChanged(nameof(PdfExportPath));
            OnPropertyChanged(nameof(PngExportPath));
            OnPropertyChanged(nameof(JpgExportPath));
            OnPropertyChanged(nameof(PdfEncryptedExportPath));
            OnPropertyChanged(nameof(ExcelExportPath));
            OnPropertyChanged(nameof(ExcelEncryptedExportPath));
        }

        /// <summary>
        /// Validate the data
        /// </summary>
        protected override void Validate()
        {
            string error;

            // Each path is trimmed before checking, with null passed through as null, and its
            // error is set under that path's own property name; the shared error variable is
            // overwritten by each out call before SetErrors reads it.
            SettingsValidation.ValidateExportPath(TextExportPath?.Trim(), out error); SetErrors(error, nameof(TextExportPath));
            SettingsValidation.ValidateExportPath(CsvExportPath?.Trim(), out error); SetErrors(error, nameof(CsvExportPath));
            SettingsValidation.ValidateExportPath(PdfExportPath?.Trim(), out error); SetErrors(error, nameof(PdfExportPath));
            SettingsValidation.ValidateExportPath(PngExportPath?.Trim(), out error); SetErrors(error, nameof(PngExportPath));
            SettingsValidation.ValidateExportPath(JpgExportPath?.Trim(), out error); SetErrors(error, nameof(JpgExportPath));
            SettingsValidation.ValidateExportPath(PdfEncryptedExportPath?.Trim(), out error); SetErrors(error, nameof(PdfEncryptedExportPath));
            SettingsValidation.ValidateExportPath(ExcelExportPath?.Trim(), out error); SetErrors(error, nameof(ExcelExportPath));
            SettingsValidation.ValidateExportPath(ExcelEncryptedExportPath?.Trim(), out error); SetErrors(error, nameof(ExcelEncryptedExportPath));
        }

        /// <summary>
        /// Copies field by field into the existing target object rather than replacing it, trimming
        /// each path and turning null into an empty string, so "  Exports  " becomes "Exports" and
        /// null becomes "".
        /// </summary>
        protected override void ApplyValues(ExportPathSettings source, ref ExportPathSettings target)
        {
            target.TextExportPath = source.TextExportPath?.Trim() ?? string.Empty;
            target.CsvExportPath = source.CsvExportPath?.Trim() ?? string.Empty;
            target.JpgExportPath = source.JpgExportPath?.Trim() ?? string.Empty;
            target.PngExportPath = source.PngExportPath?.Trim() ?? string.Empty;
            target.PdfExportPath = source.PdfExportPath?.Trim() ?? string.Empty;
            target.PdfEncryptedExportPath = source.PdfEncryptedExportPath?.Trim() ?? string.Empty;
            target.ExcelExportPath = source.ExcelExportPath?.Trim() ?? string.Empty;
            target.ExcelEncryptedExportPath = source.ExcelEncryptedExportPath?.Trim() ?? string.Empty;

            //Signal that all the data has change
            Validate();
            // Validation and notification run only after all eight fields are copied, so errors
            // and bound views show the whole new set at once; both go through the properties,
            // which read _selected.
            SignalAll();
        }

        /// <summary>
        /// A new group begins from a fresh ExportPathSettings, with whatever values its own
        /// constructor sets.
        /// </summary>
        protected override ExportPathSettings CreateNew()
            => new ExportPathSettings();

        /// <summary>
        /// Reads the ExportPaths field of whichever AppSettings object the caller passes.
        /// </summary>
        protected override ExportPathSettings GetSettingsData(AppSettings settings)
            => settings.ExportPaths;

        /// <inheritdoc />
        protected override void SetSettingsData(AppSettings settings, ExportPathSettings value)
            => settings.ExportPaths = value;

        protected override Permission GetRequiredPermission()
        {
            // Starts at None, which any source without a case below also returns.
            var permission = Permission.None;

            switch (_source)
            {
                case AppSettingsSource.None: break;

                case AppSettingsSource.LocalPc:
                    permission = Permission.None;
                    break;

                case AppSettingsSource.User:
                    // The user source asks for a customize permission and the default source for a
                    // set-default one; here neither depends on an output target.
                    permission = Permission.CustomizeUserExportPath;
                    break;

                case AppSettingsSource.Default:
                    permission = Permission.SetDefaultExportPath;
                    break;
            }

            return permission;
        }

        #endregion
    }
}
