using SelvaRa.Localization;
using SelvaRa.Library;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;
using SelvaRa.Services.DataGuard;
using SelvaRa.ViewModels.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Pages.Management
{
    public class ActivationsVM : PageContent
    {
        public ActivationsVM()
            : base(DsResources.Activations, PageType.Activations)
        {
            _bindManager.RebindOnDataSourceChanged = false;
            _bindManager.RebindOnDataUpdated = false;
            _bindManager.RebindOnGeographyChanged = false;
            _bindManager.RebindOnSettingChanged = false;

            ActiveSettings.Instance.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(ActiveSettings.Activations))
                    LoadActivations();
            };
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        public string ActivationText
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        private void LoadActivations()
        {
            var settings = ActiveSettings.Instance;
            var activation = settings.Activations;

            ActivationDate = DateFormatter.ToTimestamp(settings.ActivationDate, KnownFormat.DoubleDash);
            ActivationFileDate = DateFormatter.ToTimestamp(activation?.CreationDate, KnownFormat.DoubleDash);
            CustomerID = (activation?.Customer).FallbackIfNull(KnownFormat.DoubleDash);
            if (activation != null)
            {
                void UpdateAnalyzerCounts()
                {
                    ServerType = activation.ServerType.GetName();
                    TotalAnalyzerLicenses = activation.Analyzers.ToString();

                    var service = new Services.Database.AnalyzerDataService(DataSourceType.HvdsDb);
                    var useableAnalyzers = service.FetchAnalyzerCount();

                    UsedAnalyzers = useableAnalyzers.FallbackIfNull(KnownFormat.DoubleDash);
                    AvailableAnalyzers = (activation.Analyzers - useableAnalyzers).FallbackIfNull(KnownFormat.DoubleDash);
                    ActivationText = DsResources.btn_UpdateActivations;
                }

                UpdateAnalyzerCounts();
            }
            else
            {
                ServerType = KnownFormat.DoubleDash;
                TotalAnalyzerLicenses = "0";
                UsedAnalyzers = KnownFormat.DoubleDash;
                AvailableAnalyzers = KnownFormat.DoubleDash;
                ActivationText = DsResources.btn_Activate;
            }

            var allFeatures = Enum.GetValues(typeof(SoftwareFeature)).Cast<SoftwareFeature>().ToList();
            var activeFeatures = new List<SoftwareFeature>();

            if (activation != null)
            {
                foreach (var feature in activation.Features)
                {
                    activeFeatures.Add(feature);
                    allFeatures.Remove(feature);
                }
            }

            // finalize values; triggers updates to binding
            var noActivation = new List<string> { KnownFormat.DoubleDash }.AsReadOnly();
            ActivatedFeatures = activeFeatures.Any() ? activeFeatures.Select(p => p.GetName()).ToList().AsReadOnly() : noActivation;
            NotActivatedFeatures = allFeatures.Any() ? allFeatures.Select(p => p.GetName()).ToList().AsReadOnly() : noActivation;
        }
        public string ActivationDate
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        public string ActivationFileDate
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        public string CustomerID
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        public string ServerType
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        public string TotalAnalyzerLicenses
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        public string UsedAnalyzers
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        public string AvailableAnalyzers
        {
            get { return GetNotifyProperty<string>(); }
            private set { SetNotifyProperty(value); }
        }
        public IEnumerable<string> ActivatedFeatures
        {
            get { return GetNotifyProperty<IEnumerable<string>>(); }
            private set { SetNotifyProperty(value); }
        }
        public IEnumerable<string> NotActivatedFeatures
        {
            get { return GetNotifyProperty<IEnumerable<string>>(); }
            private set { SetNotifyProperty(value); }
        }

        public bool CanActivateAnalyzers => ActiveSettings.Instance.HasPermission(Permission.ActivateFeatures);
        public ICommand ActivateCommand
        {
            get
            {
                return GetNotifyProperty(() => new RelayCommand(param =>
                {
                    var openFileArgs = new OpenFileDialogEventArgs()
                    {
                        Title = DsResources.Caption_SelectActivation,
                        AddExtension = true,
                        CheckFileExists = true,
                        DefaultExt = "txt",
                        Filter = string.Concat(DsResources.FileFilter_ActivationKeys, "|*.txt|", DsResources.FileFilter_All, "|*.*"),
                        FilterIndex = 0,
                        Multiselect = false,
                        ValidateNames = true
                    };

                    if (DialogEventBus.SelectFile(this, openFileArgs) == true)
                    {
                        var fileName = openFileArgs.FileName;
                        var wasDataGuardAlreadyEnabled = ActiveSettings.Instance.IsDataGuardEnabled;

                        var result = FeatureActivationService.SetActivationKey(fileName, out var newInfo);
                        if (result.Success == true)
                        {
                            var dataGuardEnabled = !wasDataGuardAlreadyEnabled && newInfo.Features.Contains(SoftwareFeature.DataGuard);
                            DialogEventBus.ShowInfo(null, DsResources.Activation_Successful, DsResources.Caption_ChangeActivation);

                            // Should not include DataGuard Authentication when AuthenticationMode is not DataGuard.
                            var systemConfig = SettingsServiceFacade.Instance.FetchSystemConfig();
                            var needLoging = dataGuardEnabled && systemConfig.AuthenticationMode == 1;
                            ViewModelEventBus.ReloadUI(null, needLoging);
                        }
                        else if (result.Success == false)
                        {
                            var msg = result.Error;
                            DialogEventBus.ShowError(null, DsResources.Activation_Failed + "\n\n" + msg, DsResources.Caption_ChangeActivation);
                        }
                        else
                        {
                            DialogEventBus.ShowError(null, DsResources.Activation_Canceled, DsResources.Caption_ChangeActivation);
                        }
                    }
                }, param => CanActivateAnalyzers));
            }
        }

        protected override void BindDataInternal()
        {
            LoadActivations();
        }
    }
}
