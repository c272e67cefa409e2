/*
 * Hosts the sample results page, which has two tabs: the result history and the saved reports. On
 * activation it makes sure a visible tab is selected, and on disposal it disposes both tab view
 * models.
 */
using SelvaRa.Localization;
using SelvaRa.ViewModels.Controls;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataHistory
{
    public class SampleResultsPageVM : PageContent
    {
        public SampleResultsPageVM() : base(DsResources.Data_SampleResults, PageType.SampleResults)
        {
            SupportsArchiveData = true;

            SampleResultHistory = new SampleResultHistoryVM();
            SampleResultReports = new SamplesReportHistoryVM();

            // Lets the history tab switch the page to the reports tab by raising ShowReports.
            SampleResultHistory.ShowReports += (s, e) => SampleResultReports.IsSelected = true;
        }
        public SampleResultHistoryVM SampleResultHistory { get; }
        public SamplesReportHistoryVM SampleResultReports { get; }

        protected override void OnActivated()
        {
            var tabs = new List<DataTabContext>() { SampleResultHistory, SampleResultReports };

            // Covers two cases: no tab is selected (FirstOrDefault returns null, so the comparison
            // is not true), or the selected tab is hidden. Either way, the first visible tab is
            // selected. If no tab is visible, the selection stays as it was.
            if (tabs.FirstOrDefault(p => p.IsSelected)?.IsVisible != true)
            {
                var visibileTab = tabs.FirstOrDefault(p => p.IsVisible);
                if (visibileTab != null)
                {
                    visibileTab.IsSelected = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The base page is disposed first, then each tab view model.
            base.Dispose(disposing);

            SampleResultHistory.Dispose();
            SampleResultReports.Dispose();
        }
    }
}
