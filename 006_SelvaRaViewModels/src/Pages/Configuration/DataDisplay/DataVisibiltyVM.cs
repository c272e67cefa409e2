/*
 * Presents one set of DisplayDataType flags as a row of bool properties a view can bind to, for
 * the application, printer or export target given at construction. Each Show property reads its
 * flag from the inherited _selected value with HasFlag. It writes the flag back through
 * UpdateFlag, which raises the change for that one property. The target decides which AppSettings
 * field GetSettingsData and SetSettingsData read and write. Together with the settings source, it
 * also decides which permission GetRequiredPermission demands. A None target makes BindData skip
 * loading, leaves settings untouched on write and needs no permission.
 */
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SelvaRa.ViewModels.Pages.Configuration.DataDisplay
{
    public class DataVisibiltyVM : AppSettingsGroup<DisplayDataType>
    {
        /// <summary>
        /// Fixed for the object's lifetime, and read by the BindData guard and by every switch in
        /// GetSettingsData, SetSettingsData and GetRequiredPermission, so it has to be assigned
        /// before the BindData call in the constructor.
        /// </summary>
        private readonly DisplayDataTarget _dataTarget;

        public DataVisibiltyVM(string header, ISettingsService service, AppSettingsSource source, DisplayDataTarget dataTarget)
            : base(header, service, source)
        {
            _dataTarget = dataTarget;
            //We need to rebind since the constructor of an implementing class might have altered some stuff
            BindData();
        }

        #region Data

        /// <summary>
        /// Every Show property follows this pattern. The getter is true when the matching flag is
        /// set in _selected, so with TOC and TC stored, ShowToc and ShowTc read true and ShowIc
        /// reads false. The setter hands the flag to UpdateFlag, whose caller-name parameter
        /// supplies this property's name for the change notification.
        /// </summary>
        public bool ShowLotNumber
        {
            get => _selected.HasFlag(DisplayDataType.LotNumber);
            set => UpdateFlag(DisplayDataType.LotNumber, value);
        }

        public bool ShowSampleType
        {
            get => _selected.HasFlag(DisplayDataType.SampleType);
            set => UpdateFlag(DisplayDataType.SampleType, value);
        }

        public bool ShowAcidRate
        {
            get => _selected.HasFlag(DisplayDataType.AcidRate);
            set => UpdateFlag(DisplayDataType.AcidRate, value);
        }

        public bool ShowOxidRate
        {
            get => _selected.HasFlag(DisplayDataType.OxidRate);
            set => UpdateFlag(DisplayDataType.OxidRate, value);
        }

        public bool ShowAnalyzerSN
        {
            get => _selected.HasFlag(DisplayDataType.AnalyzerSN);
            set => UpdateFlag(DisplayDataType.AnalyzerSN, value);
        }

        public bool ShowTurbo
        {
            get => _selected.HasFlag(DisplayDataType.Turbo);
            set => UpdateFlag(DisplayDataType.Turbo, value);
        }

        public bool ShowIcr
        {
            get => _selected.HasFlag(DisplayDataType.ICR);
            set => UpdateFlag(DisplayDataType.ICR, value);
        }

        public bool ShowFlushTime
        {
            get => _selected.HasFlag(DisplayDataType.FlushTime);
            set => UpdateFlag(DisplayDataType.FlushTime, value);
        }

        public bool ShowToc
        {
            get => _selected.HasFlag(DisplayDataType.TOC);
            set => UpdateFlag(DisplayDataType.TOC, value);
        }

        public bool ShowTc
        {
            get => _selected.HasFlag(DisplayDataType.TC);
            set => UpdateFlag(DisplayDataType.TC, value);
        }

        public bool ShowIc
        {
            get => _selected.HasFlag(DisplayDataType.IC);
            set => UpdateFlag(DisplayDataType.IC, value);
        }

        public bool ShowRCond
        {
            get => _selected.HasFlag(DisplayDataType.RCond);
            set => UpdateFlag(DisplayDataType.RCond, value);
        }

        public bool ShowTemp
        {
            get => _selected.HasFlag(DisplayDataType.Temp);
            set => UpdateFlag(DisplayDataType.Temp, value);
        }

        public bool ShowTCond
        {
            get => _selected.HasFlag(DisplayDataType.TCond);
            set => UpdateFlag(DisplayDataType.TCond, value);
        }

        /// <summary>
        /// Reads and writes the CondAlgorith flag of DisplayDataType.
        /// </summary>
        public bool ShowCondAlgorithm
        {
            get => _selected.HasFlag(DisplayDataType.CondAlgorith);
            set => UpdateFlag(DisplayDataType.CondAlgorith, value);
        }

        public bool ShowRejectedReps
        {
            get => _selected.HasFlag(DisplayDataType.RejectedReps);
            set => UpdateFlag(DisplayDataType.RejectedReps, value);
        }

        public bool ShowLocation
        {
            get => _selected.HasFlag(DisplayDataType.Location);
            set => UpdateFlag(DisplayDataType.Location, value);
        }

        public bool ShowSite
        {
            get => _selected.HasFlag(DisplayDataType.Site);
            set => UpdateFlag(DisplayDataType.Site, value);
        }

        public bool ShowRegion
        {
            get => _selected.HasFlag(DisplayDataType.Region);
            set => UpdateFlag(DisplayDataType.Region, value);
        }

        public bool ShowErrorDebug
        {
            get => _selected.HasFlag(DisplayDataType.ErrorDebug);
            set => UpdateFlag(DisplayDataType.ErrorDebug, value);
        }

        public bool ShowAnalyzerType
        {
            get => _selected.HasFlag(DisplayDataType.AnalyzerType);
            set => UpdateFlag(DisplayDataType.AnalyzerType, value);
        }

        public bool ShowAutoReagents
        {
            get => _selected.HasFlag(DisplayDataType.Autoreagents);
            set => UpdateFlag(DisplayDataType.Autoreagents, value);
        }

        public bool ShowSampleResultMode
        {
            get => _selected.HasFlag(DisplayDataType.SampleResultMode);
            set => UpdateFlag(DisplayDataType.SampleResultMode, value);
        }

        public bool ShowSampleResultProtocol
        {
            get => _selected.HasFlag(DisplayDataType.SampleResultProtocol);
            set => UpdateFlag(DisplayDataType.SampleResultProtocol, value);
        }

        public bool ShowAnalyzerName
        {
            get => _selected.HasFlag(DisplayDataType.AnalyzerName);
            set => UpdateFlag(DisplayDataType.AnalyzerName, value);
        }

        public bool ShowRes
        {
            get => _selected.HasFlag(DisplayDataType.Res);
            set => UpdateFlag(DisplayDataType.Res, value);
        }

        public bool ShowTRes
        {
            get => _selected.HasFlag(DisplayDataType.TRes);
            set => UpdateFlag(DisplayDataType.TRes, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loading from settings is skipped entirely when no target is set, because GetSettingsData
        /// has no field to read for DisplayDataTarget.None.
        /// </summary>
        public override void BindData()
        {
            if (_dataTarget != DisplayDataTarget.None)
                base.BindData();
        }

        /// <summary>
        /// Signal all properties that their values have changed
        /// </summary>
        protected override void SignalAll()
        {
            // Reflection picks up every public bool property, inherited ones included, so a new
            // Show property is announced here without editing this method; the property list is
            // fetched again on each call.
            foreach (var p in GetType().GetProperties().Where(p => p.PropertyType == typeof(bool)))
                OnPropertyChanged(p.Name);

            //Do not forget to signal any ICommand properties
            SignalCanExecuteChanges();
        }

        /// <summary>
        /// DisplayDataType is an enum, so the whole flag set moves in one assignment through the
        /// ref parameter, with no per-flag copying.
        /// </summary>
        protected override void ApplyValues(DisplayDataType source, ref DisplayDataType target)
        {
            target = source;
        }

        /// <summary>
        /// A new group starts from AppSettings.GetDefaultVisibility rather than from an empty flag
        /// set.
        /// </summary>
        protected override DisplayDataType CreateNew()
            => AppSettings.GetDefaultVisibility();

        protected override DisplayDataType GetSettingsData(AppSettings settings)
        {
            // Starts at None, so a target with no case below, such as DisplayDataTarget.None,
            // yields an empty flag set.
            var result = DisplayDataType.None;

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
                // With no target nothing is written, so the AppSettings object keeps all three
                // display fields as they were.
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
            // Defaults to None, which is also what the None and LocalPc sources return, and what
            // the User or Default source returns for a None target, since their inner switches
            // have no case for it.
            var permission = Permission.None;

            switch (_source)
            {
                case AppSettingsSource.None: break;

                case AppSettingsSource.LocalPc:
                    permission = Permission.None;
                    break;

                // User-level settings need a customize permission matched to the target; for
                // example, User with Printer asks for CustomizeUserDisplayedPrintData.
                case AppSettingsSource.User:
                    switch (_dataTarget)
                    {
                        case DisplayDataTarget.Application:
                            permission = Permission.CustomizeUserDisplayedAppData;
                            break;

                        case DisplayDataTarget.Printer:
                            permission = Permission.CustomizeUserDisplayedPrintData;
                            break;

                        case DisplayDataTarget.Export:
                            permission = Permission.CustomizeUserDisplayedExportData;
                            break;
                    }
                    break;

                // Default settings need a set-default permission per target; for example, Default
                // with Export asks for SetDefaultDisplayedExportData.
                case AppSettingsSource.Default:
                    switch (_dataTarget)
                    {
                        case DisplayDataTarget.Application:
                            permission = Permission.SetDefaultDisplayedAppData;
                            break;

                        case DisplayDataTarget.Printer:
                            permission = Permission.SetDefaultDisplayedPrintData;
                            break;

                        case DisplayDataTarget.Export:
                            permission = Permission.SetDefaultDisplayedExportData;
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
            // The enum is a value type, so the value returned by SetFlags or ClearFlags has to be
            // stored back into _selected before the change is raised.
            if (isSet)
                _selected = _selected.SetFlags(dataType);
            else
                _selected = _selected.ClearFlags(dataType);

            // Raises only the calling property's name, not SignalAll; propertyName is filled in by
            // the compiler, so a call from the ShowIcr setter raises "ShowIcr".
            OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
