// Stand-in for CefSharp.Wpf, which no registry serves here: a browser control that loads nothing and renders nothing.
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp
{
    /// <summary>
    /// What the app's views use of a browser.
    /// </summary>
    public interface IWebBrowser
    {
        string Address { get; set; }
    }

    /// <summary>
    /// Raised when a page has finished loading; the status is 200 when the address names an
    /// existing file, 404 otherwise.
    /// </summary>
    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IWebBrowser browser, string url, int httpStatusCode)
        {
            Browser = browser;
            Url = url;
            HttpStatusCode = httpStatusCode;
        }

        public IWebBrowser Browser { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    /// <summary>
    /// The page settings of a PDF.
    /// </summary>
    public class PdfPrintSettings
    {
        public bool Landscape { get; set; }
    }

    public static class WebBrowserExtensions
    {
        /// <summary>
        /// The stand-in has no script engine: the script is not run.
        /// </summary>
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
        }
    }
}

namespace CefSharp.Wpf
{
    /// <summary>
    /// The browser control. Once shown it "loads" its address and raises FrameLoadEnd; it has no
    /// engine, so it shows, prints and writes nothing.
    /// </summary>
    public class ChromiumWebBrowser : ContentControl, IWebBrowser, IDisposable
    {
        public ChromiumWebBrowser()
        {
            Loaded += (s, e) => Load();
        }

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public string Address { get; set; }

        public bool IsBrowserInitialized => IsLoaded && Cef.IsInitialized;

        void Load()
        {
            if (string.IsNullOrEmpty(Address))
                return;
            var uri = new Uri(Address, UriKind.RelativeOrAbsolute);
            var found = uri.IsAbsoluteUri && uri.IsFile && File.Exists(uri.LocalPath);
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(this, Address, found ? 200 : 404));
        }

        /// <summary>
        /// Nothing is rendered, so nothing is printed.
        /// </summary>
        public void Print()
        {
        }

        /// <summary>
        /// Nothing is rendered, so no PDF is written: the answer is false.
        /// </summary>
        public Task<bool> PrintToPdfAsync(string path, PdfPrintSettings settings = null) => Task.FromResult(false);

        public void Dispose()
        {
        }
    }
}
