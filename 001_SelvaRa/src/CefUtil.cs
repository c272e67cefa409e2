/*
 * Sets up the Chromium runtime for the WPF browser once per process, keeping its cache and debug
 * log under the application temp directory and tuning offscreen rendering for performance.
 */
namespace SelvaRa
{
    #region

    using CefSharp;
    using CefSharp.Wpf;
    using Objects.Application;

    using System.IO;

    #endregion

    /// <summary>
    /// The cef util.
    /// </summary>
    public static class CefUtil
    {
        #region Public Methods and Operators

        /// <summary>
        /// The ensure cef initialized.
        /// </summary>
        public static void EnsureCefInitialized()
        {
            // This guard makes repeat calls do nothing, because CEF can be initialized only once
            // per process.
            if (!Cef.IsInitialized)
            {
                var cachePath = Path.Combine(AppConstants.ApplicationTempDir, "CefSharp");
                var logPath = Path.Combine(cachePath, "cef_debug.log");

                var settings = new CefSettings
                                   {
                                       CachePath = cachePath,
                                       LogFile = logPath,
                                       WindowlessRenderingEnabled = true
                                   };

                settings.DisableGpuAcceleration();
                settings.SetOffScreenRenderingBestPerformanceArgs();

                // This has to be called before Cef.Initialize, and it makes shutdown wait for open
                // browsers to close.
                Cef.EnableWaitForBrowsersToClose();
                Cef.Initialize(settings);
            }
        }

        #endregion
    }
}
