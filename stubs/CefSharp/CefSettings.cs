// Stand-in for CefSharp.Wpf, which no registry serves here.
namespace CefSharp.Wpf
{
    /// <summary>
    /// The WPF host's engine settings.
    /// </summary>
    public class CefSettings : CefSettingsBase
    {
    }
}
