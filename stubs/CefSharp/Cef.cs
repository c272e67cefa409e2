// Stand-in for CefSharp, which no registry serves here: it keeps the engine's start-up state and renders nothing.
namespace CefSharp
{
    /// <summary>
    /// The settings handed to <see cref="Cef.Initialize"/>.
    /// </summary>
    public abstract class CefSettingsBase
    {
        public string CachePath { get; set; }
        public string LogFile { get; set; }
        public bool WindowlessRenderingEnabled { get; set; }
        public bool GpuAccelerationDisabled { get; private set; }
        public bool OffScreenBestPerformance { get; private set; }

        public void DisableGpuAcceleration() => GpuAccelerationDisabled = true;

        public void SetOffScreenRenderingBestPerformanceArgs() => OffScreenBestPerformance = true;
    }

    /// <summary>
    /// The process-wide engine: it may be initialized once.
    /// </summary>
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }
        public static bool WaitForBrowsersToClose { get; private set; }
        public static CefSettingsBase Settings { get; private set; }

        public static void EnableWaitForBrowsersToClose() => WaitForBrowsersToClose = true;

        public static bool Initialize(CefSettingsBase settings)
        {
            if (IsInitialized)
                throw new System.Exception("Cef.Initialize may be called only once per process.");
            Settings = settings;
            IsInitialized = true;
            return true;
        }

        public static void Shutdown() => IsInitialized = false;
    }
}
