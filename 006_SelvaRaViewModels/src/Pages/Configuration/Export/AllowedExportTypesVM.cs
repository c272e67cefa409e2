/*
 * Edits which export formats are enabled and how encrypted PDF and Excel exports are protected,
 * for one settings source, as a settings group over an ExportTypesWrapper. The format checkboxes
 * read and write single bits of _selected.EnabledExportTypes through UpdateFlag. Encryption modes
 * and existing-password flags are plain fields on the same wrapper. New default passwords are kept
 * apart in SecureString properties and never enter the wrapper. SaveChanges encrypts them into
 * freshly fetched AppSettings, saves, then copies _selected into _stored through ApplyValues,
 * which clears the pending passwords. GetSettingsData and SetSettingsData translate between the
 * wrapper and AppSettings.
 */
using SelvaRa.Library;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.DataGuard;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Configuration.Export
{
    public class AllowedExportTypesVM : AppSettingsGroup<ExportTypesWrapper>
    {
        /// <summary>
        /// Builds the encryption-mode choices once: only Full and ReadOnly are offered, each
        /// labelled through EnumNames. The list is wrapped read-only so bindings cannot add to or
        /// remove from it.
        /// </summary>
        public AllowedExportTypesVM(ISettingsService service, AppSettingsSource source) : base(DsResources.Settings_EnabledOutputTypes, service, source)
        {
            AvailableEncryptionModes = new List<SelectableItem<EncryptionMode>>
            {
                CreateMode(EncryptionMode.Full),
                CreateMode(EncryptionMode.ReadOnly)
            }.AsReadOnly();
        }

        #region Enabled Export Types
        /// <summary>
        /// Each format checkbox reports whether its bit is set in the working copy's
        /// EnabledExportTypes. Setting it sets or clears just that bit and leaves the other formats
        /// as they are.
        /// </summary>
        public bool Text
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.Text);
            }
            set
            {
                UpdateFlag(ExportFormat.Text, value);
            }
        }

        public bool Csv
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.Csv);
            }
            set
            {
                UpdateFlag(ExportFormat.Csv, value);
            }
        }

        public bool Png
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.Png);
            }
            set
            {
                UpdateFlag(ExportFormat.Png, value);
                OnPropertyChanged(nameof(ShowExistingExcelPassword));
            }
        }

        public bool Jpg
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.Jpg);
            }
            set
            {
                UpdateFlag(ExportFormat.Jpg, value);
                OnPropertyChanged(nameof(ShowExistingExcelPassword));
            }
        }

        public bool Pdf
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.Pdf);
            }
            set
            {
                UpdateFlag(ExportFormat.Pdf, value);
            }
        }

        /// <summary>
        /// Controls the encrypted-PDF format bit; the existing-password display and the PDF mode
        /// both depend on it.
        /// </summary>
        public bool PdfEncrypted
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.PdfEncrypted);
            }
            set
            {
                UpdateFlag(ExportFormat.PdfEncrypted, value);
                // ShowExistingPdfPassword is computed from this flag, so its binding must be told
                // it changed as well.
                OnPropertyChanged(nameof(ShowExistingPdfPassword));

                // Turning PDF encryption off puts the mode back to ReadOnly through the property,
                // which also raises PdfEncryptionMode; turning it on leaves the current mode
                // alone.
                if (!value)
                {
                    PdfEncryptionMode = EncryptionMode.ReadOnly;
                }
            }
        }

        public bool Excel
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.Xlsx);
            }
            set
            {
                UpdateFlag(ExportFormat.Xlsx, value);
            }
        }

        public bool ExcelEncrypted
        {
            get
            {
                return _selected.EnabledExportTypes.HasFlag(ExportFormat.XlsxEncrypted);
            }
            set
            {
                UpdateFlag(ExportFormat.XlsxEncrypted, value);
                OnPropertyChanged(nameof(ShowExistingExcelPassword));

                // Same rule as for PDF: unchecking encrypted Excel resets ExcelEncryptionMode to
                // ReadOnly and raises its change.
                if (!value)
                {
                    ExcelEncryptionMode = EncryptionMode.ReadOnly;
                }
            }
        }
        #endregion

        /// <summary>
        /// Fixed list built in the constructor; both the PDF and the Excel mode pickers can bind to
        /// it.
        /// </summary>
        public IEnumerable<SelectableItem<EncryptionMode>> AvailableEncryptionModes { get; }

        #region PDF Export Settings
        /// <summary>
        /// True only while encrypted PDF is enabled and the settings already hold a PDF password;
        /// with the flag set but PdfEncrypted unchecked it reads false. The private setter changes
        /// only the stored flag and is reached through RemoveDefaultPdfPassword.
        /// </summary>
        public bool ShowExistingPdfPassword
        {
            get
            {
                return _selected.HasExistingPdfPassword && PdfEncrypted;
            }
            private set
            {
                _selected.HasExistingPdfPassword = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A newly typed PDF password waiting to be saved. It is not part of the wrapper, so it
        /// reaches the settings only in SaveChanges, and ApplyValues resets it to an empty
        /// SecureString.
        /// </summary>
        public SecureString DefaultPdfPassword
        {
            get
            {
                return GetNotifyProperty<SecureString>();
            }
            set
            {
                SetNotifyProperty(value, NotifyType.PublicOnly);
            }
        }

        public ICommand RemoveDefaultPdfPassword
        {
            get
            {
                // The command is created on first read and kept through SetNotifyProperty, so
                // later reads return the same instance.
                ICommand cmd = GetNotifyProperty<ICommand>();
                if (cmd == null)
                {
                    // Running it drops the existing-password flag and any pending password; on the
                    // next save SetSettingsData then writes HasPdfPassword false unless a new
                    // password is typed first.
                    cmd = new RelayCommand(p =>
                    {
                        ShowExistingPdfPassword = false;
                        DefaultPdfPassword = new SecureString();
                    });
                    SetNotifyProperty(cmd, NotifyType.PrivateOnly);
                }
                return cmd;
            }
        }

        /// <summary>
        /// Stored directly on the working copy; the wrapper's Equals includes it, so a changed mode
        /// makes the working copy compare unequal to one holding the old mode.
        /// </summary>
        public EncryptionMode PdfEncryptionMode
        {
            get
            {
                return _selected.PdfMode;
            }
            set
            {
                _selected.PdfMode = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Excel Export Settings
        /// <summary>
        /// Excel counterpart of ShowExistingPdfPassword: true only when a password exists and
        /// encrypted Excel is enabled.
        /// </summary>
        public bool ShowExistingExcelPassword
        {
            get
            {
                return _selected.HasExistingExcelPassword && ExcelEncrypted;
            }
            private set
            {
                _selected.HasExistingExcelPassword = value;
                OnPropertyChanged();
            }
        }

        public SecureString DefaultExcelPassword
        {
            get
            {
                return GetNotifyProperty<SecureString>();
            }
            set
            {
                SetNotifyProperty(value, NotifyType.PublicOnly);
            }
        }

        public ICommand RemoveDefaultExcelPassword
        {
            get
            {
                // Created once and cached like the PDF command; running it clears the Excel
                // existing-password flag and the pending Excel password.
                ICommand cmd = GetNotifyProperty<ICommand>();
                if (cmd == null)
                {
                    cmd = new RelayCommand(p =>
                    {
                        ShowExistingExcelPassword = false;
                        DefaultExcelPassword = new SecureString();
                    });
                    SetNotifyProperty(cmd, NotifyType.PrivateOnly);
                }
                return cmd;
            }
        }

        public EncryptionMode ExcelEncryptionMode
        {
            get
            {
                return _selected.ExcelMode;
            }
            set
            {
                _selected.ExcelMode = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Pending passwords are not in the wrapper, so they are checked separately. A non-empty
        /// PDF or Excel password reports changes even when the base comparison finds none, and even
        /// when IsReadOnly is set. Otherwise the base result counts only when the group is not
        /// read-only.
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                var passwordValue = !IsReadOnly && base.HasChanges;
                passwordValue = passwordValue || DefaultPdfPassword?.Length > 0 || DefaultExcelPassword?.Length > 0;

                return passwordValue;
            }
        }

        protected override bool SaveChanges()
        {
            if (!CanSave())
            {
                return false;
            }

            // Fetches the current settings for this source so fields outside this group keep their
            // saved values, then overlays the wrapper onto them.
            var currentSettings = _service.FetchAppSettings(_source);
            // Must run before ApplyValues below, because SetSettingsData reads the pending
            // password lengths that ApplyValues clears.
            SetSettingsData(currentSettings, _selected);

            // Only a non-empty pending password replaces the saved one; an empty or null one
            // leaves the fetched PdfPassword as it is.
            if (DefaultPdfPassword?.Length > 0)
            {
                currentSettings.PdfPassword = new PasswordService(null).EncryptDocumentPassword(DefaultPdfPassword);
            }

            if (DefaultExcelPassword?.Length > 0)
            {
                currentSettings.ExcelPassword = new PasswordService(null).EncryptDocumentPassword(DefaultExcelPassword);
            }

            // Saved under the current user taken from ActiveSettings.
            var success = _service.SaveAppSettings(_source, currentSettings, ActiveSettings.Instance.CurrentUser, null);
            if (success)
            {
                // Copies back the has-password flags that SetSettingsData worked out. For example,
                // PDF encryption enabled, no existing password and a 6-character pending password
                // give HasPdfPassword true, so the PDF row then shows an existing password.
                _selected.HasExistingPdfPassword = currentSettings.HasPdfPassword;
                _selected.HasExistingExcelPassword = currentSettings.HasExcelPassword;

                // Makes the stored copy match the working copy and clears the pending passwords,
                // so HasChanges falls back to the wrapper comparison.
                ApplyValues(_selected, ref _stored);
                SignalAll();
            }
            else
            {
                // On failure the working copy and the pending passwords are left as they were, so
                // the same edits can be saved again.
                DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError, null, true);
            }

            return success;
        }

        protected override void SignalAll()
        {
            // Raises every public bool property found by reflection on the runtime type, which
            // covers all the format checkboxes without naming them.
            var propertyNames = GetType().GetProperties().Where(p => p.PropertyType == typeof(bool)).Select(p => p.Name);
            foreach (var prop in propertyNames)
            {
                OnPropertyChanged(prop);
            }

            OnPropertyChanged(nameof(ShowExistingPdfPassword));
            OnPropertyChanged(nameof(ShowExistingExcelPassword));
            // The encryption modes are not bool, so the reflection pass misses them and they are
            // raised by name.
            OnPropertyChanged(nameof(PdfEncryptionMode));
            OnPropertyChanged(nameof(ExcelEncryptionMode));

            SignalCanExecuteChanges();
        }

        /// <summary>
        /// Copies the five wrapper fields onto the target instance rather than replacing it. It
        /// then discards both pending passwords and refreshes every binding.
        /// </summary>
        protected override void ApplyValues(ExportTypesWrapper source, ref ExportTypesWrapper target)
        {
            target.EnabledExportTypes = source.EnabledExportTypes;
            target.HasExistingPdfPassword = source.HasExistingPdfPassword;
            target.HasExistingExcelPassword = source.HasExistingExcelPassword;
            target.ExcelMode = source.ExcelMode;
            target.PdfMode = source.PdfMode;

            DefaultPdfPassword = new SecureString();
            DefaultExcelPassword = new SecureString();

            SignalAll();
        }

        /// <summary>
        /// A fresh group starts with the default export formats from AppSettings; the password
        /// flags start false and the modes take the enum's default value.
        /// </summary>
        protected override ExportTypesWrapper CreateNew()
        {
            return new ExportTypesWrapper
            {
                EnabledExportTypes = AppSettings.GetDefaultEnabledExportTypes()
            };
        }

        /// <summary>
        /// Reads the five values into a new wrapper, so edits to the wrapper do not touch the
        /// AppSettings object until SetSettingsData.
        /// </summary>
        protected override ExportTypesWrapper GetSettingsData(AppSettings settings)
        {
            return new ExportTypesWrapper
            {
                EnabledExportTypes = settings.EnabledExportTypes,
                HasExistingPdfPassword = settings.HasPdfPassword,
                HasExistingExcelPassword = settings.HasExcelPassword,
                PdfMode = settings.PdfEncryptionMode,
                ExcelMode = settings.ExcelEncryptionMode
            };
        }

        protected override void SetSettingsData(AppSettings settings, ExportTypesWrapper value)
        {
            settings.EnabledExportTypes = value.EnabledExportTypes;
            // A password is recorded only when its encrypted format is enabled and either one
            // already exists or a new one is pending; for example, PdfEncrypted off with a typed
            // password gives false.
            settings.HasPdfPassword = value.EnabledExportTypes.HasFlag(ExportFormat.PdfEncrypted) && (value.HasExistingPdfPassword || DefaultPdfPassword?.Length > 0);
            settings.HasExcelPassword = value.EnabledExportTypes.HasFlag(ExportFormat.XlsxEncrypted) && (value.HasExistingExcelPassword || DefaultExcelPassword?.Length > 0);
            settings.PdfEncryptionMode = value.PdfMode;
            settings.ExcelEncryptionMode = value.ExcelMode;
        }

        /// <summary>
        /// The LocalPc source needs no permission, while User and Default each map to their own
        /// permission. Any other source value falls through to None.
        /// </summary>
        protected override Permission GetRequiredPermission()
        {
            var permission = Permission.None;

            switch (_source)
            {
                case AppSettingsSource.LocalPc:
                    permission = Permission.None;
                    break;
                case AppSettingsSource.User:
                    permission = Permission.CustomizeUserExportTypes;
                    break;
                case AppSettingsSource.Default:
                    permission = Permission.SetDefaultExportTypes;
                    break;
            }

            return permission;
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so a call from the Csv setter
        /// raises Csv.
        /// </summary>
        private void UpdateFlag(ExportFormat dataType, bool isSet, [CallerMemberName] string propertyName = "")
        {
            if (isSet)
            {
                _selected.EnabledExportTypes = _selected.EnabledExportTypes.SetFlags(dataType);
            }
            else
            {
                _selected.EnabledExportTypes = _selected.EnabledExportTypes.ClearFlags(dataType);
            }

            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Wraps an encryption mode with its display name from EnumNames.
        /// </summary>
        private SelectableItem<EncryptionMode> CreateMode(EncryptionMode mode)
        {
            return new SelectableItem<EncryptionMode>(mode, EnumNames.GetName(mode));
        }
    }

    /// <summary>
    /// Working copy of this group's values; the constructor seeds the default export formats, and
    /// the other fields start at their defaults.
    /// </summary>
    public class ExportTypesWrapper
    {
        public ExportTypesWrapper()
        {
            EnabledExportTypes = AppSettings.GetDefaultEnabledExportTypes();
        }

        public ExportFormat EnabledExportTypes { get; set; }

        public bool HasExistingPdfPassword { get; set; }

        public bool HasExistingExcelPassword { get; set; }

        public EncryptionMode PdfMode { get; set; }

        public EncryptionMode ExcelMode { get; set; }

        /// <summary>
        /// Value equality over all five fields, so two wrappers read from identical settings
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ExportTypesWrapper;

            return other != null && EnabledExportTypes == other.EnabledExportTypes && HasExistingPdfPassword == other.HasExistingPdfPassword && HasExistingExcelPassword == other.HasExistingExcelPassword && PdfMode == other.PdfMode && ExcelMode == other.ExcelMode;
        }

        /// <summary>
        /// Combines the same five fields Equals compares, using a fixed seed and multiplier, so
        /// equal wrappers give equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -527574949;
            hashCode = hashCode * -1521134295 + EnabledExportTypes.GetHashCode();
            hashCode = hashCode * -1521134295 + HasExistingPdfPassword.GetHashCode();
            hashCode = hashCode * -1521134295 + HasExistingExcelPassword.GetHashCode();
            hashCode = hashCode * -1521134295 + PdfMode.GetHashCode();
            hashCode = hashCode * -1521134295 + ExcelMode.GetHashCode();
            return hashCode;
        }
    }
}
