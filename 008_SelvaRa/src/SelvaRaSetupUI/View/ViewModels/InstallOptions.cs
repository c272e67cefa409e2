using System.Collections.Generic;
using System.Security;
using System.Windows.Documents;
using SelvaRaSetupUI.StateMachine;

namespace SelvaRaSetupUI.View.ViewModels
{
    /// <summary>
    /// The choices made on the install wizard's pages, and the install progress the wizard shows.
    /// </summary>
    public class InstallOptions : InstallerProgress
    {
        private readonly InstallData _installData;

        public InstallOptions(InstallData installData)
        {
            _installData = installData;
            // Empty until the Features page is built, so applying selections without it does nothing.
            Features = new List<Feature>();
        }

        public FlowDocument Eula { get => GetNotifyProperty<FlowDocument>(); set => SetNotifyProperty(value); }
        public bool AcceptEula { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
        public string InstallLocation { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public InstallType InstallType { get => GetNotifyProperty<InstallType>(); set => SetNotifyProperty(value); }
        public string ServerAddress { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public string ServerInstance { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public string SaUsername { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public SecureString SaPassword { get => GetNotifyProperty<SecureString>(); set => SetNotifyProperty(value); }
        public bool UseWindowsAuthenticationForEnterpriseInstall { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
        public bool InstallLocalDb { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
        public bool EnableNetworkBackups { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
        public string NetworkUsername { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }
        public SecureString NetworkPassword { get => GetNotifyProperty<SecureString>(); set => SetNotifyProperty(value); }
        public List<Feature> Features { get => GetNotifyProperty<List<Feature>>(); set => SetNotifyProperty(value); }
        public string SpaceRequired { get => GetNotifyProperty<string>(); set => SetNotifyProperty(value); }

        /// <summary>
        /// No earlier version was detected.
        /// </summary>
        public bool IsCleanInstall => !_installData.IsUpgrade;

        /// <summary>
        /// An upgrade keeps the install type of the installed version.
        /// </summary>
        public bool CanChangeInstallationType => IsCleanInstall;

        /// <summary>
        /// Sizes in 1024 steps with one decimal, e.g. 1536 gives "1.5 KB".
        /// </summary>
        public static string BytesToString(ulong bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = bytes;
            int unit = 0;
            while (size >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return $"{size:0.#} {units[unit]}";
        }
    }
}
