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
    public class BackupSettings : SettingsGroup
    {
        public BackupSettings()
            : base(DsResources.Backup)
        {
            EventBus.BackupConfigUpdated += (s, e) => BindData();
            EventBus.DisplaySettingsUpdated += (s, e) => BindData();

            _defaultConfig = ConfigDataService.GetDefaultDatabaseConfig();
            _showAutoBackup = DbConnectionUtil.IsEnterpriseConnection() ? Visibility.Hidden : Visibility.Visible;

            BindData();
        }

        #region Public Properties

        public Visibility ShowAutoBackup
        {
            get { return _showAutoBackup; }
            set
            {
                _showAutoBackup = value;
                OnPropertyChanged("ShowAutoBackup");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether automatic backups are enabled
        /// </summary>
        /// <value><c>true</c> if auto-backup is enabled; otherwise, <c>false</c>.</value>
        public bool IsAutoBackupEnabled
        {
            get { return GetNotifyProperty<bool>(); }
            set
            {
                SetNotifyProperty(value);
                ValidateBackupPath();
                SignalCanExecuteChanges();
            }
        }

        /// <summary>
        /// Gets or sets the backup frequency [in days].
        /// </summary>
        public int BackupFrequencyInDays
        {
            get { return GetNotifyProperty<int>(); }
            set
            {
                value = DatabaseConfigValidation.BackupFrequencyDaysRange.GetBoundedValue(value);
                SetNotifyProperty(value, NotifyType.AsynchronousChange);
                SignalCanExecuteChanges();
            }
        }

        /// <summary>
        /// Gets the backup start date formatted for display; returning "---" if no date is set
        /// </summary>
        public string BackupStartDateText
        {
            get { return DateFormatter.ToDate(BackupStartDate, KnownFormat.DoubleDash); }
        }

        /// <summary>
        /// Gets or sets the backup start date.
        /// </summary>
        public DateTime? BackupStartDate
        {
            get { return GetNotifyProperty<DateTime?>(); }
            set
            {
                SetNotifyProperty(value, NotifyType.Immediate);
                OnPropertyChanged("BackupStartDateText");
            }
        }

        /// <summary>
        /// Gets or sets the backup start time.
        /// </summary>
        public string BackupStartTime
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                _startTime = DateFormatter.ParseTime(value);
                if (_startTime.HasValue)
                {
                    // only update the UI in valid cases; let the user retain their invalid input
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

        /// <summary>
        /// Gets or sets the full path for the backup directory.
        /// </summary>
        public string BackupPath
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                SetNotifyProperty(value);
                ValidateBackupPath();
                SignalCanExecuteChanges();
            }
        }

        public override bool IsReadOnly
        {
            get { return !ActiveSettings.Instance.HasPermission(Permission.ConfigureBackupSettings); }
        }

        public override bool MatchesDefaults
        {
            get { return MatchesConfig(_defaultConfig); }
        }

        public override bool HasChanges
        {
            get { return !IsReadOnly && !MatchesConfig(_storedConfig); }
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
            var success = ConfigDataService.SaveBackupConfig(config, ActiveSettings.Instance.CurrentUser, null);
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

        public ICommand BrowseBackupPathCommand
        {
            get
            {
                return GetNotifyProperty(() => new RelayCommand(p =>
                {
                    var args = new SelectFolderDialogEventArgs
                    {
                        RootFolder = Environment.SpecialFolder.Desktop,
                        Description = DsResources.Maint_SelectBackupFolder,
                        SelectedPath = BackupPath,
                        ShowNewFolderButton = true
                    };

                    if (DialogEventBus.SelectFolder(this, args) == true)
                    {
                        BackupPath = args.SelectedPath;
                    }
                }));
            }
        }

        #endregion

        #region Private Methods

        private void LoadConfig(DatabaseConfig config)
        {
            var startDate = config.BackupStartDate?.LocalDateTime ?? DateTime.Now.Date;
            var startDateOnly = startDate.Date;
            var startTimeOnly = startDate.TimeOfDay;

            // populate UI
            IsAutoBackupEnabled = config.AutoBackupEnabled;
            BackupFrequencyInDays = config.BackupInterval ?? _defaultConfig.BackupInterval.Value;
            BackupPath = config.BackupPath;
            BackupStartTime = FormatStartTime(startTimeOnly);
            BackupStartDate = startDateOnly;

            // update the DB start date default
            if (config.BackupStartDate == null)
            {
                config.BackupStartDate = GetAutoStartDateWithTime();
            }

            SignalCanExecuteChanges();
        }

        private bool MatchesConfig(DatabaseConfig config)
        {
            var ts = GetAutoStartDateWithTime();
            return IsAutoBackupEnabled == config.AutoBackupEnabled
                && BackupFrequencyInDays == config.BackupInterval
                && BackupPath == config.BackupPath
                && ts == config.BackupStartDate;
        }

        private DatabaseConfig BuildConfig()
        {
            return new DatabaseConfig
            {
                AutoBackupEnabled = IsAutoBackupEnabled,
                BackupInterval = BackupFrequencyInDays,
                BackupPath = BackupPath,
                BackupStartDate = GetAutoStartDateWithTime() ?? DateTimeOffset.MinValue
            };
        }

        private string FormatStartTime(TimeSpan value)
        {
            return DateFormatter.ToTime(value, includeSeconds: false, includeUtc: false, fallback: KnownFormat.DoubleDash);
        }

        private DateTimeOffset? GetAutoStartDateWithTime()
        {
            var startDate = BackupStartDate ?? DateTime.Today;
            var startDateOnly = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, DateTimeKind.Local);
            return startDateOnly.Add(_startTime ?? TimeSpan.Zero);
        }

        private void ValidateBackupPath()
        {
            string error;
            DatabaseConfigValidation.ValidatePath(BackupPath, out error, true, DsResources.Settings_BackupPath);
            SetErrors(error, "BackupPath");
        }

        #endregion

        #region Fields

        private DatabaseConfig _defaultConfig;
        private DatabaseConfig _storedConfig;
        private Visibility _showAutoBackup;
        private TimeSpan? _startTime;

        #endregion
    }
}
