using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;
using SelvaRa.Services.Validation;
using SelvaRa.ViewModels.Controls;
using System;
using System.Collections.Generic;

namespace SelvaRa.ViewModels.Pages.Management
{
    public class AutoImportsSettings : SettingsGroup
    {
        #region Members

        private DatabaseConfig _defaultConfig;
        private DatabaseConfig _storedConfig;
        private TimeSpan? _startTime;

        #endregion

        #region Constructors

        public AutoImportsSettings() : base(DsResources.AutoImports)
        {
            EventBus.AutoImportConfigUpdated += (s, e) => BindData();
            EventBus.DisplaySettingsUpdated += (s, e) => BindData();

            _defaultConfig = ConfigDataService.GetDefaultDatabaseConfig();
            var configDataTypes = (Objects.Data.Constants.ImportDataType)_defaultConfig.ImportDataTypes;
            DataTypes = new List<SelectableItem<Objects.Data.Constants.ImportDataType>>();
            DataTypes.Add(new SelectableItem<Objects.Data.Constants.ImportDataType>(Objects.Data.Constants.ImportDataType.Data_History, DsResources.Import_Results) { IsSelected = configDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Data_History) });
            DataTypes.Add(new SelectableItem<Objects.Data.Constants.ImportDataType>(Objects.Data.Constants.ImportDataType.Calibration_History, DsResources.Import_Calibrations) { IsSelected = configDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Calibration_History) });
            DataTypes.Add(new SelectableItem<Objects.Data.Constants.ImportDataType>(Objects.Data.Constants.ImportDataType.Verification_History, DsResources.Import_Verifications) { IsSelected = configDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Verification_History) });
            DataTypes.Add(new SelectableItem<Objects.Data.Constants.ImportDataType>(Objects.Data.Constants.ImportDataType.Validation_History, DsResources.Import_Validations) { IsSelected = configDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Validation_History) });
            DataTypes.Add(new SelectableItem<Objects.Data.Constants.ImportDataType>(Objects.Data.Constants.ImportDataType.Error_History, DsResources.Import_Errors) { IsSelected = configDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Error_History) });
            DataTypes.Add(new SelectableItem<Objects.Data.Constants.ImportDataType>(Objects.Data.Constants.ImportDataType.Audit_Trail, DsResources.Import_AuditTrail) { IsSelected = configDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Audit_Trail) });

            BindData();
        }

        #endregion

        #region Fields

        public bool IsAutoImportEnabled
        {
            get { return GetNotifyProperty<bool>(); }
            set
            {
                SetNotifyProperty(value);
                SignalCanExecuteChanges();
            }
        }

        public int ImportFrequencyInDays
        {
            get { return GetNotifyProperty<int>(); }
            set
            {
                value = DatabaseConfigValidation.AutoImportFrequencyDaysRange.GetBoundedValue(value);
                SetNotifyProperty(value, NotifyType.Field);
                SignalCanExecuteChanges();
            }
        }
        
        public string ImportStartDateText
        {
            get { return DateFormatter.ToDate(ImportStartDate, "---"); }
        }

        public DateTime? ImportStartDate
        {
            get { return GetNotifyProperty<DateTime?>(); }
            set
            {
                SetNotifyProperty(value);
                OnPropertyChanged(nameof(ImportStartDateText));
            }
        }

        public string ImportStartTime
        {
            get { return GetNotifyProperty<string>(); }
            set
            {
                _startTime = DateFormatter.ParseTime(value);
                if (_startTime != null)
                {
                    value = FormatStartTime(_startTime.Value);
                    ResetErrors();
                }
                else
                {
                    SetErrors(DsResources.Validation_InalidStartTime);
                }

                SetNotifyProperty(value, NotifyType.Field);
                SignalCanExecuteChanges();
            }
        }

        public List<SelectableItem<Objects.Data.Constants.ImportDataType>> DataTypes
        {
            get { return GetNotifyProperty<List<SelectableItem<Objects.Data.Constants.ImportDataType>>>(); }
            set
            {
                SetNotifyProperty(value, NotifyType.Field);
                SignalCanExecuteChanges();
            }
        }

        #endregion

        #region Properties

        public override bool MatchesDefaults
        {
            get { return MatchesConfig(_defaultConfig); }
        }

        public override bool HasChanges
        {
            get { return !MatchesConfig(_storedConfig); }
        }

        public bool IsRequestingDisableAutoImport
        {
            get { return !IsAutoImportEnabled && _storedConfig.AutoImportEnabled; }
        }

        #endregion

        #region Methods

        public override void BindData()
        {
            // In case we didn't get a stored config lets load the app defaults.
            _storedConfig = ConfigDataService.FetchDatabaseConfig() ?? _defaultConfig;
            LoadConfig(_storedConfig);
        }

        protected override void ResetToDefaults()
        {
            LoadConfig(_defaultConfig);
        }

        protected override bool SaveChanges()
        {
            var config = BuildConfig();
            config.DatabaseConfigId = _storedConfig.DatabaseConfigId;

            var result = ConfigDataService.SaveAutoImportConfig(config, ActiveSettings.Instance.CurrentUser, null);

            if (!result)
            {
                DialogEventBus.ShowError(this, DsResources.Error_UnexpectedSaveError);
            }

            BindData();
            return result;
        }

        protected override void UndoChanges()
        {
            LoadConfig(_storedConfig);
        }

        private void LoadConfig(DatabaseConfig config)
        {
            var startDateTime = (config.ImportStartDate?.LocalDateTime) ?? DateTime.Now.Date;
            var startDate = startDateTime.Date;
            var startTime = startDateTime.TimeOfDay;
            
            IsAutoImportEnabled = config.AutoImportEnabled;
            ImportFrequencyInDays = config.ImportInterval ?? _defaultConfig.ImportInterval.Value;
            ImportStartTime = FormatStartTime(startTime);
            ImportStartDate = startDate;

            // Set the data types
            var dbDataTypes = (Objects.Data.Constants.ImportDataType)config.ImportDataTypes;
            DataTypes.ForEach(p =>
            {
                switch (p.Value)
                {
                    case Objects.Data.Constants.ImportDataType.Data_History:
                        p.IsSelected = dbDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Data_History);
                        break;
                    case Objects.Data.Constants.ImportDataType.Calibration_History:
                        p.IsSelected = dbDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Calibration_History);
                        break;
                    case Objects.Data.Constants.ImportDataType.Verification_History:
                        p.IsSelected = dbDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Verification_History);
                        break;
                    case Objects.Data.Constants.ImportDataType.Validation_History:
                        p.IsSelected = dbDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Validation_History);
                        break;
                    case Objects.Data.Constants.ImportDataType.Error_History:
                        p.IsSelected = dbDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Error_History);
                        break;
                    case Objects.Data.Constants.ImportDataType.Audit_Trail:
                        p.IsSelected = dbDataTypes.HasFlag(Objects.Data.Constants.ImportDataType.Audit_Trail);
                        break;
                }
            });
            OnPropertyChanged(nameof(DataTypes));

            if (config.ImportStartDate == null)
            {
                // If setting auto import for the first time assume that the user wants to
                // import results from today - which are available to be exported from the instrument
                config.ImportStartDate = GetAutoStartDateWithTime();
            }

            SignalCanExecuteChanges();
        }

        private bool MatchesConfig(DatabaseConfig config)
        {
            var configStartDate = GetAutoStartDateWithTime();
            var configImportDataTypes = GetDataTypesInt();

            var testImportDataType = config.ImportDataTypes;
            // Default is set to 255 rather than 63, which matches the enum setup
            if (testImportDataType == 255) testImportDataType = 63;

            return IsAutoImportEnabled == config.AutoImportEnabled &&
                ImportFrequencyInDays == config.ImportInterval &&
                configStartDate == config.ImportStartDate &&
                configImportDataTypes == testImportDataType;
        }
        
        private DatabaseConfig BuildConfig()
        {
            var config = new DatabaseConfig()
            {
                AutoImportEnabled = IsAutoImportEnabled,
                ImportInterval = ImportFrequencyInDays,
                ImportStartDate = GetAutoStartDateWithTime() ?? DateTimeOffset.MinValue,
                ImportDataTypes = GetDataTypesInt()
            };

            return config;
        }

        private string FormatStartTime(TimeSpan value)
        {
            return DateFormatter.ToTime(value, false, false);
        }

        private DateTimeOffset? GetAutoStartDateWithTime()
        {
            var startDate = ImportStartDate ?? DateTime.Today;
            var startDateAtZero = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0, DateTimeKind.Local);
            return startDateAtZero + (_startTime ?? TimeSpan.Zero);
        }

        private int GetDataTypesInt()
        {
            Objects.Data.Constants.ImportDataType types = 0;
            foreach (var item in DataTypes)
            {
                if (item.IsSelected)
                {
                    types |= item.Value;
                }
            }
            return (int)types;
        }

        #endregion
    }
}
