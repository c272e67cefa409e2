using System;
using System.Windows;
using System.Windows.Input;
using SelvaRa.Library;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Database;
using SelvaRa.Services.Validation;
using SelvaRa.ViewModels.Controls;

namespace SelvaRa.ViewModels.Pages.Management
{
    /// <summary>
    /// The archive schedule: whether data is archived automatically, how often, from when, the
    /// age of the data moved out, and the folders for the archive and its backup.
    /// </summary>
    public class ArchiveSettings : SettingsGroup
    {
        public ArchiveSettings()
            : base(DsResources.Archive)
        {
            EventBus.ArchiveConfigUpdated += (s, e) => BindData();

            _defaultConfig = ConfigDataService.GetDefaultDatabaseConfig();
            ShowAutoArchive = DbConnectionUtil.IsEnterpriseConnection() ? Visibility.Hidden : Visibility.Visible;

            BindData();
        }

        #region Public Properties

        public Visibility ShowAutoArchive { get; }

        public bool IsAutoArchiveEnabled
        {
            get { return GetNotifyProperty<bool>(); }
            set
            {
                SetNotifyProperty(value);
                ValidatePaths();
                SignalCanExecuteChanges();
            }
        }

        /// <summary>
        /// Gets or sets the archive frequency [in days].
        /// </summary>
        public int ArchiveFrequencyInDays
        {
            get { return GetNotifyProperty<int>(); }
            set
            {
                value = DatabaseConfigValidation.ArchiveFrequencyDaysRange.GetBoundedValue(value);
                SetNotifyProperty(value, NotifyType.AsynchronousChange);
                SignalCanExecuteChanges();
            }
        }

        /// <summary>
        /// Gets or sets the age [in days] of the data an archive moves out.
        /// </summary>
        public int ArchiveAfterDays
        {
            get { return GetNotifyProperty<int>(); }
            set
            {
                value = DatabaseConfigValidation.ArchiveAgeDaysRange.GetBoundedValue(value);
                SetNotifyProperty(value, NotifyType.AsynchronousChange);
                SignalCanExecuteChanges();
            }
        }

        public string ArchiveStartDateText
        {
            get { return DateFormatter.ToDate(ArchiveStartDate, KnownFormat.DoubleDash); }
        }

        public DateTime? ArchiveStartDate
        {
            get { return GetNotifyProperty<DateTime?>(); }
            set
            {
                SetNotifyProperty(value, NotifyType.Immediate);
                OnPropertyChanged(nameof(ArchiveStartDateText));
                SignalCanExecuteChanges();
            }
        }

        public string ArchiveStartTime
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                _startTime = DateFormatter.ParseTime(value);
                if (_startTime.HasValue)
                {
                    value = FormatStartTime(_startTime.Value);
                    ResetErrors();
                }
                else
                {
                    SetErrors(DsResources.Validation_InalidStartTime);
                }

                SetNotifyProperty(value, NotifyType.AsynchronousChange);
                SignalCanExecuteChanges();
            }
        }

        public string ArchivePath
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                SetNotifyProperty(value);
                ValidatePaths();
                SignalCanExecuteChanges();
            }
        }

        public string ArchiveBackupPath
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                SetNotifyProperty(value);
                ValidatePaths();
                SignalCanExecuteChanges();
            }
        }

        public override bool IsReadOnly
        {
            get { return !ActiveSettings.Instance.HasPermission(Permission.ConfigureArchiveSettings); }
        }

        public override bool MatchesDefaults
        {
            get { return MatchesConfig(_defaultConfig); }
        }

        public override bool HasChanges
        {
            get { return !IsReadOnly && _storedConfig != null && !MatchesConfig(_storedConfig); }
        }

        #endregion

        #region Public Methods

        public override void BindData()
        {
            _storedConfig = ConfigDataService.FetchDatabaseConfig() ?? _defaultConfig;
            LoadConfig(_storedConfig);
        }

        #endregion

        #region Protected Methods

        protected override void ResetToDefaults()
        {
            LoadConfig(_defaultConfig);
        }

        protected override bool SaveChanges()
        {
            var config = BuildConfig();
            config.DatabaseConfigId = _storedConfig.DatabaseConfigId;
            var success = ConfigDataService.SaveArchiveConfig(config, ActiveSettings.Instance.CurrentUser, null);
            if (!success)
            {
                DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError);
            }
            BindData();
            return success;
        }

        protected override void UndoChanges()
        {
            LoadConfig(_storedConfig);
        }

        #endregion

        #region Commands

        public ICommand BrowseArchivePathCommand => GetNotifyProperty(() => new RelayCommand(p =>
        {
            var path = SelectFolder(ArchivePath);
            if (path != null)
                ArchivePath = path;
        }));

        public ICommand BrowseArchiveBackupPathCommand => GetNotifyProperty(() => new RelayCommand(p =>
        {
            var path = SelectFolder(ArchiveBackupPath);
            if (path != null)
                ArchiveBackupPath = path;
        }));

        #endregion

        #region Private Methods

        private string SelectFolder(string selectedPath)
        {
            var args = new SelectFolderDialogEventArgs
            {
                RootFolder = Environment.SpecialFolder.Desktop,
                Description = DsResources.Maint_SelectArchiveFolders,
                SelectedPath = selectedPath,
                ShowNewFolderButton = true
            };

            return DialogEventBus.SelectFolder(this, args) == true ? args.SelectedPath : null;
        }

        private void LoadConfig(DatabaseConfig config)
        {
            var startDate = config.ArchiveStartDate?.LocalDateTime ?? DateTime.Now.Date;

            IsAutoArchiveEnabled = config.AutoArchiveEnabled;
            ArchiveFrequencyInDays = config.ArchiveInterval ?? _defaultConfig.ArchiveInterval.Value;
            ArchiveAfterDays = config.ArchiveAfter ?? _defaultConfig.ArchiveAfter.Value;
            ArchivePath = config.ArchivePath;
            ArchiveBackupPath = config.ArchiveBackupPath;
            ArchiveStartTime = FormatStartTime(startDate.TimeOfDay);
            ArchiveStartDate = startDate.Date;

            if (config.ArchiveStartDate == null)
            {
                config.ArchiveStartDate = GetAutoStartDateWithTime();
            }

            SignalCanExecuteChanges();
        }

        private bool MatchesConfig(DatabaseConfig config)
        {
            return IsAutoArchiveEnabled == config.AutoArchiveEnabled
                && ArchiveFrequencyInDays == config.ArchiveInterval
                && ArchiveAfterDays == config.ArchiveAfter
                && ArchivePath == config.ArchivePath
                && ArchiveBackupPath == config.ArchiveBackupPath
                && GetAutoStartDateWithTime() == config.ArchiveStartDate;
        }

        private DatabaseConfig BuildConfig()
        {
            return new DatabaseConfig
            {
                AutoArchiveEnabled = IsAutoArchiveEnabled,
                ArchiveInterval = ArchiveFrequencyInDays,
                ArchiveAfter = ArchiveAfterDays,
                ArchivePath = ArchivePath,
                ArchiveBackupPath = ArchiveBackupPath,
                ArchiveStartDate = GetAutoStartDateWithTime() ?? DateTimeOffset.MinValue
            };
        }

        private string FormatStartTime(TimeSpan value)
        {
            return DateFormatter.ToTime(value, includeSeconds: false, includeUtc: false, fallback: KnownFormat.DoubleDash);
        }

        private DateTimeOffset? GetAutoStartDateWithTime()
        {
            var startDate = ArchiveStartDate ?? DateTime.Today;
            var startDateOnly = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, DateTimeKind.Local);
            return startDateOnly.Add(_startTime ?? TimeSpan.Zero);
        }

        /// <summary>
        /// The archive folder is needed for an automatic archive.
        /// </summary>
        private void ValidatePaths()
        {
            string error = null;
            if (IsAutoArchiveEnabled || !string.IsNullOrEmpty(ArchivePath))
            {
                DatabaseConfigValidation.ValidatePath(ArchivePath, out error, true, DsResources.Settings_ArchivePath);
            }
            SetErrors(error, nameof(ArchivePath));

            error = null;
            if (IsAutoArchiveEnabled || !string.IsNullOrEmpty(ArchiveBackupPath))
            {
                DatabaseConfigValidation.ValidatePath(ArchiveBackupPath, out error, true, DsResources.Settings_ArchivePath);
            }
            SetErrors(error, nameof(ArchiveBackupPath));
        }

        #endregion

        #region Fields

        private DatabaseConfig _defaultConfig;
        private DatabaseConfig _storedConfig;
        private TimeSpan? _startTime;

        #endregion
    }
}
