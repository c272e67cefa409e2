using System;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CefSharp;
using CefSharp.Wpf;
using SelvaRa.Library.Logging;
using SelvaRa.ViewModels.Data;
using SelvaRa.ViewModels.Reporting;

namespace SelvaRa.Reporting
{
    /// <summary>
    /// Joins a browser to the view model whose report or chart it shows: the browser loads the
    /// template and, once loaded, renders the view model's JSON in it.
    /// </summary>
    internal static class ReportBrowser
    {
        /// <summary>
        /// Report views: the view model's print and PDF requests run on the browser, and their
        /// outcome goes back to it.
        /// </summary>
        public static void Attach(ChromiumWebBrowser browser, PrintPreviewDialogVM context)
        {
            Load(browser, context.TemplatePath, context.RenderScript, loaded =>
            {
                if (loaded)
                    context.OnReportLoaded();
                else if (context.IsSilent)
                    context.OnPdfCompleted(context.Criteria.PdfPath, false);
            });

            context.ReloadRequested += (s, e) => browser.Dispatcher.Invoke(() => browser.ExecuteScriptAsync(context.RenderScript));
            context.PrintRequested += (s, e) => browser.Print();
            context.PdfRequested += async (s, e) =>
            {
                bool success;
                try
                {
                    success = await browser.PrintToPdfAsync(e.Value, new PdfPrintSettings { Landscape = context.Landscape });
                }
                catch (Exception ex)
                {
                    Log.Error("Unable to write the report PDF", ex);
                    success = false;
                }
                context.OnPdfCompleted(e.Value, success);
            };
        }

        /// <summary>
        /// Chart views.
        /// </summary>
        public static void Attach(ChromiumWebBrowser browser, GraphDialogVM context)
        {
            Load(browser, context.TemplatePath, context.RenderScript, null);
        }

        /// <summary>
        /// Hands the browser's picture to the chart's save command as an image.
        /// </summary>
        public static void SaveImage(ChromiumWebBrowser browser, GraphDialogVM context)
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)browser.ActualWidth), Math.Max(1, (int)browser.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(browser);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                using (var image = Image.FromStream(stream))
                {
                    context.SaveImageCommand.Execute(image);
                }
            }
        }

        static void Load(ChromiumWebBrowser browser, string templatePath, string renderScript, Action<bool> loaded)
        {
            browser.FrameLoadEnd += (s, e) => browser.Dispatcher.Invoke(() =>
            {
                var success = e.HttpStatusCode == 200;
                if (success)
                    browser.ExecuteScriptAsync(renderScript);
                else
                    Log.Error("Report template not loaded: " + e.Url);
                loaded?.Invoke(success);
            });
            browser.Address = new Uri(templatePath).AbsoluteUri;
        }
    }
}
