using SelvaRaSetupUI.StateMachine;

namespace SelvaRaSetupUI.View.ViewModels
{
    /// <summary>
    /// The choices on the uninstall wizard's options page, and the removal progress it shows.
    /// </summary>
    public class UninstallOptions : InstallerProgress
    {
        public UninstallOptions(InstallData installData)
        {
        }

        /// <summary>
        /// Also removes the local SQL Server the install put there; off by default, which keeps it.
        /// </summary>
        public bool RemoveDatabase { get => GetNotifyProperty<bool>(); set => SetNotifyProperty(value); }
    }
}
