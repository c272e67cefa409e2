using SelvaRa.Objects.Events;
using SelvaRa.Objects.Report;
using SelvaRa.Services.Report;
using System.Linq;

namespace SelvaRa.ViewModels.Data
{
    /// <summary>
    /// The sample results chart: a horizontally scrolling chart of every sample. Printing splits
    /// the samples into chart pages.
    /// </summary>
    public class GraphDialogExtVM : GraphDialogVM
    {
        public GraphDialogExtVM(GraphData graphData) : base(graphData)
        {
        }

        public SamplesReportData SampleData => GraphData.SampleData;

        /// <summary>
        /// Printing a sample chart is allowed without the caller's say; the permission decides.
        /// </summary>
        public override bool ShowPrint => SampleData?.Samples != null && Settings.HasPermission(Objects.Data.Constants.Permission.PrintTrendGraph);

        protected override string CreatePrintJson()
        {
            if (SampleData?.Samples == null)
                return base.CreatePrintJson();

            var pages = ReportService.CreatePagedSamples(SampleData.Samples, GraphData.Settings);
            var filters = SampleData.Settings?.AppliedFilters?.ToList();
            var json = ReportService.LoadPagedSamplesChartJson(pages, GraphData.Settings, ReportSettingsType.Print, filters);
            return string.IsNullOrEmpty(json) ? json : ReportService.SetPrintableViewOptions(json, ReportType.Charts);
        }
    }
}
