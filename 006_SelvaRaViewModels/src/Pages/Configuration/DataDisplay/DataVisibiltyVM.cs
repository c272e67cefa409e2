using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SelvaRa.ViewModels.Pages.Configuration.DataDisplay
{
    /// <summary>
    /// Shows one flag per result field for a single target (screen, print or export), stored
    /// together in a DisplayDataType bit set.
    /// </summary>
    public class DataVisibiltyVM : AppSettingsGroup<DisplayDataType>
    {
        private readonly DisplayDataTarget _dataTarget;

        public DataVisibiltyVM(string header, ISettingsService service, AppSettingsSource source, DisplayDataTarget dataTarget)
            : base(header, service, source)
        {
            // The target must be set before BindData, because the base constructor calls BindData
            // while the target is still None and that call is skipped.
            _dataTarget = dataTarget;
            //We need to rebind since the constructor of an implementing class might have altered some stuff
            BindData();
        }

        #region Data

        public bool ShowLotNumber
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_LOT_NUMBER);
            set => UpdateFlag(DisplayDataType.SHOW_LOT_NUMBER, value);
        }

        public bool ShowSampleType
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_SAMPLE_TYPE);
            set => UpdateFlag(DisplayDataType.SHOW_SAMPLE_TYPE, value);
        }

        public bool ShowAcidRate
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_ACID_RATE);
            set => UpdateFlag(DisplayDataType.SHOW_ACID_RATE, value);
        }

        public bool ShowOxidRate
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_OXID_RATE);
            set => UpdateFlag(DisplayDataType.SHOW_OXID_RATE, value);
        }

        public bool ShowAnalyzerSN
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_ANALYZER_SN);
            set => UpdateFlag(DisplayDataType.SHOW_ANALYZER_SN, value);
        }

        public bool ShowTurbo
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_TURBO);
            set => UpdateFlag(DisplayDataType.SHOW_TURBO, value);
        }

        public bool ShowIcr
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_ICR);
            set => UpdateFlag(DisplayDataType.SHOW_ICR, value);
        }

        public bool ShowFlushTime
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_FLUSH_TIME);
            set => UpdateFlag(DisplayDataType.SHOW_FLUSH_TIME, value);
        }

        public bool ShowToc
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_TOC);
            set => UpdateFlag(DisplayDataType.SHOW_TOC, value);
        }

        public bool ShowTc
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_TC);
            set => UpdateFlag(DisplayDataType.SHOW_TC, value);
        }

        public bool ShowIc
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_IC);
            set => UpdateFlag(DisplayDataType.SHOW_IC, value);
        }

        public bool ShowRCond
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_RCOND);
            set => UpdateFlag(DisplayDataType.SHOW_RCOND, value);
        }

        public bool ShowTemp
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_TEMP);
            set => UpdateFlag(DisplayDataType.SHOW_TEMP, value);
        }

        public bool ShowTCond
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_TCOND);
            set => UpdateFlag(DisplayDataType.SHOW_TCOND, value);
        }

        public bool ShowCondAlgorithm
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_COND_ALGORITHM);
            set => UpdateFlag(DisplayDataType.SHOW_COND_ALGORITHM, value);
        }

        public bool ShowRejectedReps
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_REJECTED_REPS);
            set => UpdateFlag(DisplayDataType.SHOW_REJECTED_REPS, value);
        }

        public bool ShowLocation
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_LOCATION);
            set => UpdateFlag(DisplayDataType.SHOW_LOCATION, value);
        }

        public bool ShowSite
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_SITE);
            set => UpdateFlag(DisplayDataType.SHOW_SITE, value);
        }

        public bool ShowRegion
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_REGION);
            set => UpdateFlag(DisplayDataType.SHOW_REGION, value);
        }

        public bool ShowErrorDebug
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_ERROR_DEBUG);
            set => UpdateFlag(DisplayDataType.SHOW_ERROR_DEBUG, value);
        }

        public bool ShowAnalyzerType
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_ANALYZER_TYPE);
            set => UpdateFlag(DisplayDataType.SHOW_ANALYZER_TYPE, value);
        }

        public bool ShowAutoReagents
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_AUTO_REAGENTS);
            set => UpdateFlag(DisplayDataType.SHOW_AUTO_REAGENTS, value);
        }

        public bool ShowSampleResultMode
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_SAMPLE_RESULT_MODE);
            set => UpdateFlag(DisplayDataType.SHOW_SAMPLE_RESULT_MODE, value);
        }

        public bool ShowSampleResultProtocol
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_SAMPLE_RESULT_PROTOCOL);
            set => UpdateFlag(DisplayDataType.SHOW_SAMPLE_RESULT_PROTOCOL, value);
        }

        public bool ShowAnalyzerName
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_ANALYZER_NAME);
            set => UpdateFlag(DisplayDataType.SHOW_ANALYZER_NAME, value);
        }

        public bool ShowRes
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_RES);
            set => UpdateFlag(DisplayDataType.SHOW_RES, value);
        }

        public bool ShowTRes
        {
            get => _selected.HasFlag(DisplayDataType.SHOW_T_RES);
            set => UpdateFlag(DisplayDataType.SHOW_T_RES, value);
        }

        #endregion

        #region Methods

        public override void BindData()
        {
            // With no target there is no settings field to read or write, so binding is skipped.
            if (_dataTarget != DisplayDataTarget.None)
                base.BindData();
        }

        /// <summary>
        /// Signal all properties that their values have changed
        /// </summary>
        protected override void SignalAll()
        {
            // Every public bool property is treated as a flag and re-signalled, so a new Show
            // property needs no extra line here.
            foreach (var p in GetType().GetProperties().Where(p => p.PropertyType == typeof(bool)))
                OnPropertyChanged(p.Name);

            //Do not forget to signal any ICommand properties
            SignalCanExecuteChanges();
        }

        protected override void ApplyValues(DisplayDataType source, ref DisplayDataType target)
        {
            // DisplayDataType is copied by value, so the target is replaced outright rather than
            // changed field by field.
            target = source;
        }

        protected override DisplayDataType CreateNew()
            => AppSettings.GetDefaultVisibility();

        protected override DisplayDataType GetSettingsData(AppSettings settings)
        {
            var result = DisplayDataType.NONE;

            // With a None target the result stays NONE, so every flag reads as cleared.
            switch (_dataTarget)
            {
                case DisplayDataTarget.Application:
                    result = settings.AppDisplay;
                    break;

                case DisplayDataTarget.Printer:
                    result = settings.PrintDisplay;
                    break;

                case DisplayDataTarget.Export:
                    result = settings.ExportDisplay;
                    break;
            }

            return result;
        }

        /// <inheritdoc />
        protected override void SetSettingsData(AppSettings settings, DisplayDataType value)
        {
            switch (_dataTarget)
            {
                case DisplayDataTarget.None: break;

                case DisplayDataTarget.Application:
                    settings.AppDisplay = value;
                    break;

                case DisplayDataTarget.Printer:
                    settings.PrintDisplay = value;
                    break;

                case DisplayDataTarget.Export:
                    settings.ExportDisplay = value;
                    break;
            }
        }

        protected override Permission GetRequiredPermission()
        {
            var permission = Permission.NONE;

            switch (_source)
            {
                case AppSettingsSource.None: break;

                case AppSettingsSource.Settings:
                    permission = Permission.NONE;
                    break;

                case AppSettingsSource.Users:
                    // The permission depends on both the scope and the target; a None target
                    // requires no permission.
                    switch (_dataTarget)
                    {
                        case DisplayDataTarget.Application:
                            permission = Permission.MANAGE_USER_APP_DISPLAY;
                            break;

                        case DisplayDataTarget.Printer:
                            permission = Permission.MANAGE_USER_PRINT_DISPLAY;
                            break;

                        case DisplayDataTarget.Export:
                            permission = Permission.MANAGE_USER_EXPORT_DISPLAY;
                            break;
                    }
                    break;

                case AppSettingsSource.Computers:
                    switch (_dataTarget)
                    {
                        case DisplayDataTarget.Application:
                            permission = Permission.MANAGE_COMPUTER_APP_DISPLAY;
                            break;

                        case DisplayDataTarget.Printer:
                            permission = Permission.MANAGE_COMPUTER_PRINT_DISPLAY;
                            break;

                        case DisplayDataTarget.Export:
                            permission = Permission.MANAGE_COMPUTER_EXPORT_DISPLAY;
                            break;
                    }
                    break;
            }

            return permission;
        }

        /// <summary>
        /// Updates a boolean flag (i.e. ShowIcr)
        /// </summary>
        private void UpdateFlag(DisplayDataType dataType, bool isSet, [CallerMemberName]string propertyName = "")
        {
            // Only the bits in dataType are set or cleared, and every other field keeps its
            // current state.
            if (isSet)
                _selected = _selected.SetFlags(dataType);
            else
                _selected = _selected.ClearFlags(dataType);

            // The caller's property name comes from CallerMemberName, so only the bound checkbox
            // is refreshed.
            OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
