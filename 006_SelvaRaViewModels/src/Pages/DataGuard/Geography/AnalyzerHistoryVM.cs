/*
 * Read-only view model for one analyzer history entry. It holds the entry's id, its as-of date
 * formatted as a date string, and a location view model obtained from the shared GeographyFactory.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
    public class AnalyzerHistoryVM : Library.Notifier
    {
        public AnalyzerHistoryVM(AnalyzerHistory history, GeographyFactory factory)
        {
            AnalyzerHistoryId = history.AnalyzerHistoryId;
            StartDate = Objects.Formatting.DateFormatter.ToDate(history.AsOfDate);
            Location = factory.GetLocation(history.Location);
        }

        public int AnalyzerHistoryId { get; }

        public string StartDate { get; }

        public LocationVM Location { get; }
    }
}
