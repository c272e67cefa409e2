/*
 * Keeps in-memory lists of regions, sites, locations and analyzers loaded from
 * LocationDataService. The edit view models read and change these lists, and Save writes all four
 * back in one call. Initialize fills the lists, Refresh merges them with a new fetch, and the
 * Modified events let listeners react; Refresh raises each event with null.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Services.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public class GeographyEditStore
    {
        private readonly LocationDataService _service;
        public event Action<Analyzer> AnalyzerModified;
        public event Action<Location> LocationModified;
        public event Action<Site> SiteModified;
        public event Action<Region> RegionModified;

        public GeographyEditStore(LocationDataService service)
        {
            // A null service is rejected at once with ArgumentNullException.
            _service = service ?? throw new ArgumentNullException("service");
            Analyzers = new List<Analyzer>();
            Locations = new List<Location>();
            Sites = new List<Site>();
            Regions = new List<Region>();

        }

        /// <summary>
        /// Appends the fetched items without clearing the lists first.
        /// </summary>
        public void Initialize()
        {
            var regions = _service.FetchAllRegions(true);
            Regions.AddRange(regions);

            var sites = _service.FetchAllSites(true);
            Sites.AddRange(sites);
            
            var locations = _service.FetchAllLocations(true);
            Locations.AddRange(locations);
            
            var analyzers = _service.FetchAllAnalyzers(true);
            Analyzers.AddRange(analyzers);
        }

        public void Refresh()
        {
            void RefreshItems<T>(List<T> items, Func<bool, IList<T>> fetch, Action<T> notifier) where T: ObjectBase
            {
                // Unsaved items (IsNew) are kept, saved items missing from the fetch are removed,
                // and fetched items not already held are appended, compared by the items'
                // equality.
                var dbItems = fetch(true);
                var newItems = dbItems.Except(items);

                foreach (var item in items.Where(p => !p.IsNew && !dbItems.Contains(p)).ToList())
                {
                    items.Remove(item);
                }

                items.AddRange(newItems);

                // Listeners receive null rather than a specific item once each list has been
                // merged.
                notifier(null);
            };

            // Regions, sites, locations and analyzers are refreshed in that order, and each raises
            // its own event when done.
            RefreshItems(Regions, _service.FetchAllRegions, OnRegionModified);
            RefreshItems(Sites, _service.FetchAllSites, OnSiteModified);
            RefreshItems(Locations, _service.FetchAllLocations, OnLocationModified);
            RefreshItems(Analyzers, _service.FetchAllAnalyzers, OnAnalyzerModified);
        }

        public LocationDataService.SaveGeoResult Save(User signer, string comments)
        {
            // All four lists go to the service together with the signer and comments, and the
            // service's result is returned as is.
            return _service.SaveContextChanges(Analyzers, Locations, Sites, Regions, signer, comments);
        }

        public List<Analyzer> Analyzers { get; }

        public List<Location> Locations { get; }

        public List<Site> Sites { get; }

        public List<Region> Regions { get; }

        /// <summary>
        /// Each method raises its event only when something is subscribed.
        /// </summary>
        public void OnAnalyzerModified(Analyzer analyzer) => AnalyzerModified?.Invoke(analyzer);
        public void OnLocationModified(Location location) => LocationModified?.Invoke(location);
        public void OnSiteModified(Site site) => SiteModified?.Invoke(site);
        public void OnRegionModified(Region region) => RegionModified?.Invoke(region);
    }
}
