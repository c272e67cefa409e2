/*
 * Builds view models for analyzers, locations, sites and regions from their data objects, and
 * passes itself to each one so nested view models are built through the same factory. Each Get
 * method returns null for null input. Otherwise it returns the entry found in its id-keyed
 * dictionary, or constructs a new view model when no entry is found. Each Update method obtains a
 * view model the same way and calls its Reload with the new data object.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Library;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Services.Database;
using SelvaRa.Services.Report;
using System.Collections.Generic;
using SelvaRa.Objects.Formatting;
using SelvaRa.Library.Logging;
using Newtonsoft.Json;
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Report;
using SelvaRa.Library.Wpf.Controls;
using SelvaRa.ViewModels.Data;
using SelvaRa.Objects.Application.Settings;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography
{
    public class GeographyFactory
    {
        /// <summary>
        /// There is one id-keyed lookup per kind of view model, and the constructor creates all
        /// four empty.
        /// </summary>
        private Dictionary<int, AnalyzerVM> _analyzers;
        private Dictionary<int, LocationVM> _locations;
        private Dictionary<int, SiteVM> _sites;
        private Dictionary<int, RegionVM> _regions;

        public GeographyFactory()
        {
            _analyzers = new Dictionary<int, AnalyzerVM>();
            _locations = new Dictionary<int, LocationVM>();
            _sites = new Dictionary<int, SiteVM>();
            _regions = new Dictionary<int, RegionVM>();
        }

        public AnalyzerVM GetAnalyzer(Analyzer analyzer)
        {
            AnalyzerVM viewModel = null;

            // For a null analyzer the && short-circuits and viewModel stays null. Otherwise
            // TryGetValue fills viewModel on a hit, and a miss builds a new AnalyzerVM from the
            // given object.
            if (analyzer != null && !_analyzers.TryGetValue(analyzer.AnalyzerId, out viewModel))
            {
                viewModel = new AnalyzerVM(analyzer, this);
            }

            return viewModel;
        }

        public LocationVM GetLocation(Location location)
        {
            LocationVM viewModel = null;

            // The same lookup rule as GetAnalyzer applies here, keyed by LocationId.
            if (location != null && !_locations.TryGetValue(location.LocationId, out viewModel))
            {
                viewModel = new LocationVM(location, this);
            }

            return viewModel;
        }

        public SiteVM GetSite(Site site)
        {
            SiteVM viewModel = null;

            if (site != null && !_sites.TryGetValue(site.SiteId, out viewModel))
            {
                viewModel = new SiteVM(site, this);
            }

            return viewModel;
        }

        public RegionVM GetRegion(Region region)
        {
            RegionVM viewModel = null;

            if (region != null && !_regions.TryGetValue(region.RegionId, out viewModel))
            {
                viewModel = new RegionVM(region, this);
            }

            return viewModel;
        }

        public void UpdateAnalyzer(Analyzer analyzer)
        {
            // Null input gives a null view model, and the check below turns that into a no-op.
            AnalyzerVM viewModel = GetAnalyzer(analyzer);
            if(viewModel != null)
            {
                viewModel.Reload(analyzer);
            }
        }

        public void UpdateLocation(Location location)
        {
            LocationVM viewModel = GetLocation(location);
            if (viewModel != null)
            {
                viewModel.Reload(location);
            }
        }

        public void UpdateSite(Site site)
        {
            SiteVM viewModel = GetSite(site);
            if (viewModel != null)
            {
                viewModel.Reload(site);
            }
        }

        public void UpdateRegion(Region region)
        {
            RegionVM viewModel = GetRegion(region);
            if (viewModel != null)
            {
                viewModel.Reload(region);
            }
        }
    }
}
