using SelvaRa.Library;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using System.Windows.Input;
using static SelvaRa.Objects.Events.ApplicationPasswordEventArgs;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    /// <summary>
    /// Page for the application password, the login of an installation without DataGuard: set
    /// one, change it or remove it, each through the application password dialog.
    /// </summary>
    public class ApplicationPasswordVM : PageContent
    {
        public ApplicationPasswordVM() : base(DsResources.ApplicationPassword, PageType.ApplicationPassword)
        {
            _bindManager.RebindOnDataSourceChanged = false;
            _bindManager.RebindOnDataUpdated = false;
            _bindManager.RebindOnGeographyChanged = false;

            EventBus.SystemConfigUpdated += (s, e) => _bindManager.RebindData();
        }

        /// <summary>
        /// True when an application password is set.
        /// </summary>
        public bool IsPasswordEnabled
        {
            get => GetNotifyProperty<bool>();
            private set => SetNotifyProperty(value);
        }

        public ICommand EnableCommand => GetNotifyProperty<ICommand>(() =>
            new RelayCommand(p => Edit(ApplicationPasswordAction.Enable), p => !IsPasswordEnabled));

        public ICommand ChangeCommand => GetNotifyProperty<ICommand>(() =>
            new RelayCommand(p => Edit(ApplicationPasswordAction.Change), p => IsPasswordEnabled));

        public ICommand DisableCommand => GetNotifyProperty<ICommand>(() =>
            new RelayCommand(p => Edit(ApplicationPasswordAction.Disable), p => IsPasswordEnabled));

        private void Edit(ApplicationPasswordAction action)
        {
            var args = new ApplicationPasswordEventArgs(ConfigDataService.FetchSystemConfig(), action);
            if (DialogEventBus.EditApplicationPassword(this, args) == true)
            {
                IsPasswordEnabled = args.SystemConfig?.ApplicationPassword != null;
            }
        }

        protected override void BindDataInternal()
        {
            SystemConfig config = ConfigDataService.FetchSystemConfig();
            IsPasswordEnabled = config?.ApplicationPassword != null;
        }
    }
}
