using SelvaRa.Library;
using SelvaRa.Library.Logging;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Report;
using SelvaRa.Services.Report;
using SelvaRa.ViewModels.Reporting;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Data
{
    /// <summary>
    /// Shows a chart: the dialog's browser renders the chart JSON in the report template. The
    /// chart can be printed when reporting is allowed, and saved as an image in the enabled
    /// image formats.
    /// </summary>
    public class GraphDialogVM : DialogViewModel
    {
        public GraphDialogVM(GraphData graphData)
            : base(graphData.Settings?.Name ?? DsResources.GraphOptions)
        {
            GraphData = graphData;
            Json = graphData.Json ?? ReportService.SerializeToJson(graphData.SampleData);
            AddStandardButtons(false, true, false, null, DsResources.btn_Close);
        }

        #region Properties

        public GraphData GraphData { get; }

        /// <summary>
        /// The chart data the template renders.
        /// </summary>
        public string Json { get; }

        public string TemplatePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PrintPreviewDialogVM.TemplateFolder, ReportTemplate + ".html");

        public string RenderScript => $"render({Json ?? "null"});";

        protected virtual string ReportTemplate => "hvds-report";

        protected ActiveSettings Settings => ActiveSettings.Instance;

        public virtual bool ShowPrint => GraphData.AllowReporting && Settings.HasPermission(Permission.PrintTrendGraph);

        public bool ShowSaveImage => Settings.HasPermission(Permission.SaveTrendGraph)
            && (Settings.EnabledExportTypes & (ExportFormat.Png | ExportFormat.Jpg)) != ExportFormat.None;

        #endregion

        #region Commands

        public ICommand PrintCommand => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
        {
            try
            {
                var json = CreatePrintJson();
                if (string.IsNullOrEmpty(json))
                {
                    DialogEventBus.ShowError(this, DsResources.Print_GenerateReportError);
                    return;
                }

                DialogEventBus.ShowReportPreview(this, new ReportCriteria
                {
                    Name = Title,
                    Json = json,
                    ReportTemplate = ReportTemplate,
                    Landscape = ReportService.IsLandscape(json)
                });
            }
            catch (Exception e)
            {
                Log.Error("Exception in graph Print()", e);
                DialogEventBus.ShowError(this, DsResources.Print_GenerateReportError);
            }
        }, p => ShowPrint));

        /// <summary>
        /// Saves the chart image the view hands in as the parameter, as PNG or JPG by the chosen
        /// file's extension.
        /// </summary>
        public ICommand SaveImageCommand => GetNotifyProperty<ICommand>(() => new RelayCommand(p =>
        {
            if (!(p is Image image))
                return;

            var enabled = Settings.EnabledExportTypes;
            var filters = new System.Collections.Generic.List<string>();
            if (enabled.HasFlag(ExportFormat.Png))
                filters.Add("PNG (*.png)|*.png");
            if (enabled.HasFlag(ExportFormat.Jpg))
                filters.Add("JPG (*.jpg)|*.jpg");

            var first = enabled.HasFlag(ExportFormat.Png) ? ExportFormat.Png : ExportFormat.Jpg;
            var args = new SaveFileDialogEventArgs
            {
                AddExtension = true,
                Filter = string.Join("|", filters),
                InitialDirectory = first == ExportFormat.Png ? Settings.PngExportPath : Settings.JpgExportPath,
                FileName = Title,
                OverwritePrompt = true
            };

            if (DialogEventBus.CreateFile(this, args) != true || string.IsNullOrEmpty(args.FileName))
                return;

            var format = Path.GetExtension(args.FileName).Equals(".jpg", StringComparison.OrdinalIgnoreCase) ? ExportFormat.Jpg : ExportFormat.Png;
            var info = new ExportImageInfo(format, Path.GetDirectoryName(args.FileName));
            var path = Path.Combine(info.TargetDir, Path.GetFileNameWithoutExtension(args.FileName) + "." + info.Extension);

            try
            {
                image.Save(path, info.ImageFormat);
            }
            catch (Exception e)
            {
                Log.Error("Exception saving graph image", e);
                DialogEventBus.ShowError(this, DsResources.Export_ExportFailed);
            }
        }, p => ShowSaveImage));

        #endregion

        /// <summary>
        /// The chart JSON made printable.
        /// </summary>
        protected virtual string CreatePrintJson()
        {
            return ReportService.SetPrintableViewOptions(Json, ReportType.Charts);
        }
    }
}
