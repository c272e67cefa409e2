using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using Microsoft.Win32;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;

namespace SelvaRa.Objects.Application.Settings
{
    /// <summary>
    /// The settings in force for this PC and the signed-in user, read through an
    /// <see cref="ISettingsService"/>. Without DataGuard the PC's own settings apply; with
    /// DataGuard the defaults apply, except for a group the user holds the Customize permission
    /// for, which comes from the user's settings.
    /// </summary>
    public class ActiveSettings : INotifyPropertyChanged
    {
        const string SoftwareKey = @"Software\Galvirex\SelvaRa Elite";
        const string OldSoftwareKey = @"Software\Galvirex\SelvaRa";

        readonly ISettingsService _service;
        SystemConfig _systemConfig = new SystemConfig();
        DataGuardConfig _dataGuard = new DataGuardConfig();
        DatabaseConfig _databaseConfig = new DatabaseConfig();
        AppSettings _default = new AppSettings(), _local = new AppSettings(), _user;
        HashSet<Permission> _permissions = new HashSet<Permission>();
        bool _isSuperUser;

        public static ActiveSettings Instance { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        ActiveSettings(ISettingsService service, SecureString secureKey)
        {
            _service = service;
            SecureKey = secureKey;
            EventBus.CrcFailureDetected += (s, e) => HasIntegrityFailure = true;
            EventBus.DataGuardConfigUpdated += (s, e) => Reload();
            // Subscribed before any page, so pages re-reading permissions on a role change see the new ones.
            EventBus.UserRoleUpdated += (s, e) =>
            {
                if (CurrentUser != null && e.Value?.UserRoleId == CurrentUser.UserRoleId)
                    LoadUser(CurrentUser.UserId);
            };
        }

        /// <summary>
        /// Makes the instance for this run and loads it from the service.
        /// </summary>
        public static void Initialize(ISettingsService service, SecureString secureKey)
        {
            Instance = new ActiveSettings(service, secureKey);
            Instance.Reload();
        }

        /// <summary>
        /// Reads every configuration again. Failing to read leaves IsConnectionAllowed false and
        /// the previous values in place.
        /// </summary>
        public void Reload()
        {
            var oldActivations = Activations;
            var oldSignatures = (RequiredReviews, RequiredApprovals);
            try
            {
                _systemConfig = _service.FetchSystemConfig() ?? new SystemConfig();
                _dataGuard = _service.FetchDataGuardConfig() ?? new DataGuardConfig();
                _databaseConfig = _service.FetchDatabaseConfig() ?? new DatabaseConfig();
                Activations = string.IsNullOrEmpty(_systemConfig.ActivationKey) ? null : _service.GetActivations(_systemConfig);
                _default = _service.FetchAppSettings(AppSettingsSource.Default);
                _local = _service.FetchAppSettings(AppSettingsSource.LocalPc);
                HasIntegrityFailure = !_service.IsCrcIntegrityValid();
                IsConnectionAllowed = true;
                if (CurrentUser != null)
                    LoadUser(CurrentUser.UserId);
            }
            catch (Exception)
            {
                IsConnectionAllowed = false;
            }
            // Listeners watch these by name; an empty name refreshes every binding.
            var activationChanged = oldActivations?.CreationDate != Activations?.CreationDate;
            if (activationChanged)
                OnPropertyChanged(nameof(Activations));
            if (oldSignatures.RequiredReviews != RequiredReviews)
                OnPropertyChanged(nameof(RequiredReviews));
            if (oldSignatures.RequiredApprovals != RequiredApprovals)
                OnPropertyChanged(nameof(RequiredApprovals));
            OnPropertyChanged(string.Empty);
            if (activationChanged)
                EventBus.OnAnalyzerTypeActivated(this);
        }

        /// <summary>
        /// Signs the user in for the session (0 signs out), with the user's permissions and settings.
        /// </summary>
        public void SetCurrentUser(int userId)
        {
            LoadUser(userId);
            OnPropertyChanged(string.Empty);
            EventBus.OnCurrentUserChanged(this);
        }

        void LoadUser(int userId)
        {
            CurrentUser = userId != 0 ? _service.FetchUser(userId) : null;
            _permissions = CurrentUser == null ? new HashSet<Permission>() : new HashSet<Permission>(_service.FetchUserPermissions(userId));
            _isSuperUser = CurrentUser != null && _service.IsSuperUser(CurrentUser);
            _user = CurrentUser == null ? null : _service.FetchAppSettings(AppSettingsSource.User);
        }

        #region Session

        public SecureString SecureKey { get; }
        public User CurrentUser { get; private set; }
        public AccessLevelType CurrentAccessLevelType => CurrentUser?.AccessLevelTypeEnum ?? AccessLevelType.Global;
        public IEnumerable<UserAccessLevelItem> CurrentAccessLevelItems => CurrentUser?.UserAccessLevelItems ?? Enumerable.Empty<UserAccessLevelItem>();
        public bool IsConnectionAllowed { get; private set; }
        public bool HasIntegrityFailure { get; private set; }
        public string PcId => Environment.MachineName;
        public int PasswordKey => _service.GetPasswordKey();

        /// <summary>
        /// Without DataGuard nothing is restricted; with it, a super user holds every permission.
        /// </summary>
        public bool HasPermission(Permission permission) => !IsDataGuardEnabled || _isSuperUser || _permissions.Contains(permission);

        public bool HasAnyPermissions(params Permission[] permissions) => permissions.Any(HasPermission);

        #endregion

        #region Installation and licence

        public Activations Activations { get; private set; }
        public DateTimeOffset? ActivationDate => _systemConfig.ActivationDate;
        public bool IsDataGuardEnabled => Activations?.Features?.Contains(SoftwareFeature.DataGuard) == true;
        public int AnalyzerLicenseCount => (int)(Activations?.Analyzers ?? 0);
        public AuthenticationMode AuthenticationMode => (AuthenticationMode)_systemConfig.AuthenticationMode;

        /// <summary>
        /// The installer's InstallType: 0 standalone, 1 client, 2 database only.
        /// </summary>
        public bool IsClientInstall => ReadInstallValue("InstallType") == 1;
        public bool IsServerInstall => !IsClientInstall;
        public bool HasLocalDb => ReadInstallValue("HasLocalDb") == 1 || ReadInstallValue("InstallType") == 0;

        static int? ReadInstallValue(string name)
        {
            try
            {
                // The installer writes these to the 64-bit view, under the product's older name
                // before the rename.
                using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                using (var key = hklm.OpenSubKey(SoftwareKey) ?? hklm.OpenSubKey(OldSoftwareKey))
                    return key?.GetValue(name) as int?;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Language DefaultLanguage
        {
            get
            {
                var language = LanguageManager.GetLanguage(CultureInfo.InstalledUICulture.Name);
                return language == Language.Undefined ? Language.English : language;
            }
        }

        public string DefaultArchivePath => _databaseConfig.ArchivePath;

        #endregion

        #region DataGuard

        public bool IsCommentRequired => _dataGuard.IsCommentRequired;
        public bool ReuseLastDataGuardID => _dataGuard.ReuseLastDataGuardID;
        public int RequiredReviews => _dataGuard.RequiredReviewSignatures;
        public int RequiredApprovals => _dataGuard.RequiredApproveSignatures;
        public bool DisplayWorkflowComplete() => RequiredReviews > 0 || RequiredApprovals > 0;
        public bool IsPasswordExpirationEnabled => _dataGuard.PasswordExpirationEnabled;
        public int PasswordExpirationDays => _dataGuard.PasswordExpirationDays;
        public bool IsPasswordLockoutEnabled => _dataGuard.PasswordLockoutEnabled;
        public int PasswordMaxFailures => _dataGuard.PasswordMaxFailures;

        public IEnumerable<string> SignatureReasons =>
            (_dataGuard.SignatureReasons ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        #endregion

        #region Application settings

        /// <summary>
        /// The source a settings group is read from, given the permission to customize it.
        /// </summary>
        public AppSettingsSource GetSource(Permission customize) =>
            !IsDataGuardEnabled ? AppSettingsSource.LocalPc
            : _user != null && HasPermission(customize) ? AppSettingsSource.User
            : AppSettingsSource.Default;

        AppSettings From(Permission customize)
        {
            switch (GetSource(customize))
            {
                case AppSettingsSource.LocalPc: return _local;
                case AppSettingsSource.User: return _user;
                default: return _default;
            }
        }

        public AppSettingsSource GetExportTypeSource() => GetSource(Permission.CustomizeUserExportTypes);

        LocaleDisplaySettings Locale => From(Permission.CustomizeUserLocale).Locale;
        public Language Language => Locale.Language;
        public DecimalSeparatorType DecimalSeparator => Locale.DecimalSeparator;
        public DateFormatType DateFormat => Locale.DateFormat;
        public TimeFormatType TimeFormat => Locale.TimeFormat;
        public bool ShowSeconds => Locale.ShowSeconds;
        public bool ShowUtcOffset => Locale.ShowUtcOffset;

        /// <summary>
        /// An unknown or empty zone id falls back to UTC.
        /// </summary>
        public TimeZoneInfo TimeZoneForImports
        {
            get
            {
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(From(Permission.CustomizeImportUtcOffset).ImportSettings.ImportTimeZone);
                }
                catch (Exception)
                {
                    return TimeZoneInfo.Utc;
                }
            }
        }

        public DisplaySettings AppDisplay => new DisplaySettings(From(Permission.CustomizeUserDisplayedAppData).AppDisplay);
        public DisplaySettings PrintDisplay => new DisplaySettings(From(Permission.CustomizeUserDisplayedPrintData).PrintDisplay);
        public DisplaySettings ExportDisplay => new DisplaySettings(From(Permission.CustomizeUserDisplayedExportData).ExportDisplay);
        public GraphDataType DefaultReportGraphs => From(Permission.CustomizeUserDefaultReportGraphs).DefaultReportGraphs;

        PrintOptions PrintOptions => From(Permission.CustomizeUserPrintOptions).PrintOptions;
        public PrintOrientation PrintOrientation => PrintOptions.Orientation;
        public bool IncludeSignatureBlockInReport => PrintOptions.IncludeSignatureBlockInReport;
        public bool FillSignatureLine => PrintOptions.FillSignatureLine;
        public bool FillBlankCommentLine => PrintOptions.FillBlankCommentLine;

        ReportHeaderSettings ReportHeader => From(Permission.CustomizeUserReportHeader).ReportHeader;
        public string CompanyName => ReportHeader.CompanyName;
        public byte[] CompanyLogo => ReportHeader.CompanyLogo;
        public string Header1 => ReportHeader.Header1;
        public string Header2 => ReportHeader.Header2;
        public string Header3 => ReportHeader.Header3;
        public string OperatorName => ReportHeader.OperatorName;

        AppSettings ExportTypes => From(Permission.CustomizeUserExportTypes);
        public ExportFormat EnabledExportTypes => ExportTypes.EnabledExportTypes;
        public EncryptionMode PdfEncryptionMode => ExportTypes.PdfEncryptionMode;
        public EncryptionMode ExcelEncryptionMode => ExportTypes.ExcelEncryptionMode;

        ExportPathSettings ExportPaths => From(Permission.CustomizeUserExportPath).ExportPaths;
        public string TextExportPath => ExportPaths.TextExportPath;
        public string CsvExportPath => ExportPaths.CsvExportPath;
        public string JpgExportPath => ExportPaths.JpgExportPath;
        public string PngExportPath => ExportPaths.PngExportPath;
        public string PdfExportPath => ExportPaths.PdfExportPath;
        public string PdfEncryptedExportPath => ExportPaths.PdfEncryptedExportPath;
        public string ExcelExportPath => ExportPaths.ExcelExportPath;
        public string ExcelEncryptedExportPath => ExportPaths.ExcelEncryptedExportPath;

        ExportPrefixSettings Prefixes => From(Permission.CustomizeUserExportPrefix).ExportPrefixes;
        public string SampleResultsPrefix => Prefixes.SampleResults;
        public string ProtocolResultsPrefix => Prefixes.ProtocolResults;
        public string SampleResultsReportsPrefix => Prefixes.SampleResultsReports;
        public string AuditTrailReportsPrefix => Prefixes.AuditTrailReports;
        public string CalibrationsPrefix => Prefixes.Calibrations;
        public string VerificationsPrefix => Prefixes.Verifications;
        public string ValidationsPrefix => Prefixes.Validations;
        public string AnalyzerErrorsPrefix => Prefixes.AnalyzerErrors;
        public string AnalyzerAuditsPrefix => Prefixes.AnalyzerAudits;
        public string DataProAuditsPrefix => Prefixes.DataProAudits;
        public string SelvaRaErrorsPrefix => Prefixes.SelvaRaErrors;
        public string SelvaRaAuditsPrefix => Prefixes.SelvaRaAudits;

        #endregion

        void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Which data columns are shown, read from a <see cref="DisplayDataType"/> set.
        /// </summary>
        public class DisplaySettings
        {
            public DisplaySettings(DisplayDataType visible)
            {
                Visible = visible;
            }

            public DisplayDataType Visible { get; }

            public bool IsDataTypeVisible(DisplayDataType dataType) => (Visible & dataType) == dataType;

            public bool LotNumber => IsDataTypeVisible(DisplayDataType.LotNumber);
            public bool SampleType => IsDataTypeVisible(DisplayDataType.SampleType);
            public bool AcidRate => IsDataTypeVisible(DisplayDataType.AcidRate);
            public bool OxidRate => IsDataTypeVisible(DisplayDataType.OxidRate);
            public bool AnalyzerSN => IsDataTypeVisible(DisplayDataType.AnalyzerSN);
            public bool Turbo => IsDataTypeVisible(DisplayDataType.Turbo);
            public bool Icr => IsDataTypeVisible(DisplayDataType.ICR);
            public bool FlushTime => IsDataTypeVisible(DisplayDataType.FlushTime);
            public bool Toc => IsDataTypeVisible(DisplayDataType.TOC);
            public bool Tc => IsDataTypeVisible(DisplayDataType.TC);
            public bool Ic => IsDataTypeVisible(DisplayDataType.IC);
            public bool RCond => IsDataTypeVisible(DisplayDataType.RCond);
            public bool Temp => IsDataTypeVisible(DisplayDataType.Temp);
            public bool TCond => IsDataTypeVisible(DisplayDataType.TCond);
            public bool CondAlgorith => IsDataTypeVisible(DisplayDataType.CondAlgorith);
            public bool RejectedReps => IsDataTypeVisible(DisplayDataType.RejectedReps);
            public bool Location => IsDataTypeVisible(DisplayDataType.Location);
            public bool Site => IsDataTypeVisible(DisplayDataType.Site);
            public bool Region => IsDataTypeVisible(DisplayDataType.Region);
            public bool ErrorDebug => IsDataTypeVisible(DisplayDataType.ErrorDebug);
            public bool AnalyzerType => IsDataTypeVisible(DisplayDataType.AnalyzerType);
            public bool SampleResultProtocol => IsDataTypeVisible(DisplayDataType.SampleResultProtocol);
            public bool Autoreagents => IsDataTypeVisible(DisplayDataType.Autoreagents);
            public bool SampleResultMode => IsDataTypeVisible(DisplayDataType.SampleResultMode);
            public bool AnalyzerName => IsDataTypeVisible(DisplayDataType.AnalyzerName);
            public bool Res => IsDataTypeVisible(DisplayDataType.Res);
            public bool TRes => IsDataTypeVisible(DisplayDataType.TRes);

            /// <summary>
            /// The sample name has no column flag of its own: it is always shown.
            /// </summary>
            public bool SampleName => true;
        }
    }
}
