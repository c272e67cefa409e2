using SelvaRaSetupUI.StateMachine;
using SelvaRaSetupUI.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects;

namespace SelvaRaSetupUI.View.ViewModels
{
    /// <summary>
    /// Standalone is 0, the default when no type is chosen.
    /// </summary>
    public enum InstallType
    {
        Standalone,
        Client,
        DatabaseOnly
    }

    /// <summary>
    /// An enumeration of the possible languages.
    /// </summary>
    public enum Language
    {
        Undefined = 0,          // Used for a unset enumeration
        English = 1,
        Japanese = 4,
        Chinese_Simplified = 5,
        Portuguese = 10,
    }
}
