/*
 * Builds the analyzers page from four list view models for analyzers, locations, sites and
 * regions, with the analyzer list selected first.
 */
using SelvaRa.Localization;
using SelvaRa.ViewModels.Pages.DataGuard.Geography;

namespace SelvaRa.ViewModels.Pages.DataGuard
{
    public class GeographySettingsVM : PageContent
    {
        private GeographyFactory _factory;

        public GeographySettingsVM() : base(DsResources.Analyzers, PageType.Analyzers)
        {
            // One factory instance is created here and handed to all four lists, so they share it
            // rather than each building their own.
            _factory = new GeographyFactory();

            AnalyzerList = new AnalyzerListVM(_factory)
            {
                IsSelected = true
            };

            LocationList = new LocationListVM(_factory);
            SiteList = new SiteListVM(_factory);
            RegionList = new RegionListVM(_factory);
        }

        public AnalyzerListVM AnalyzerList { get; }
        public LocationListVM LocationList { get; }
        public SiteListVM SiteList { get; }
        public RegionListVM RegionList { get; }
    }
}
