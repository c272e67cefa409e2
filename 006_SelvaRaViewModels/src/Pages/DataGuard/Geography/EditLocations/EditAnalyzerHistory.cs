/*
 * Wraps one AnalyzerHistory entry as an editable row that picks a location through linked region,
 * site and location pickers. The constructor fills the region list from the GeographyEditStore,
 * then assigns Location, which rebuilds the site and location lists and raises change events for
 * all three pickers. Picking a region or site cascades down to its first site or location, so
 * Location is the only stored selection. Every property change also requeries all RelayCommands,
 * and Location and StartDate carry validation errors.
 */
using SelvaRa.Library;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LocalResources = SelvaRa.Localization.DsResources;
using LibraryResources = SelvaRa.Library.Localization.LibraryResources;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public class EditAnalyzerHistory : ValidatedNotifier
    {
        /// <summary>
        /// Sentinel "none" entries with id -1; each Load method inserts its sentinel at index 0 of
        /// the list it builds.
        /// </summary>
        private static readonly Location NoLocation =
            new Location() { LocationId = -1, Description = LocalResources.Geographic_None };
        private static readonly Site NoSite =
            new Site() { SiteId = -1, Description = LocalResources.Geographic_None };
        private static readonly Region NoRegion =
            new Region() { RegionId = -1, Description = LocalResources.Geographic_None };
        private GeographyEditStore _store;

        public EditAnalyzerHistory(GeographyEditStore store, AnalyzerHistory history, bool isNew = false)
        {
            _store = store;
            History = history;
            IsNew = isNew;

            // Regions are loaded first; the Location assignment below fills the site and location
            // lists.
            LoadAvailableRegions();

            StartDate = history.AsOfDate.LocalDateTime;
            // A missing location, or one marked for deletion, becomes NoLocation, which the
            // Location setter then flags with a cannot-be-empty error.
            Location loc = history.Location ?? NoLocation;
            if (loc.IsMarkedForDeletion)
            {
                loc = NoLocation;
            }
            Location = loc;
        }

        public AnalyzerHistory History { get; }

        public bool IsSelected
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value);                
        }

        public bool IsNew { get; }
        
        public bool HasChanges()
        {
            return StartDate != History.AsOfDate 
                || Location != History.Location;
        }

        public bool IsRemoved
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value);
        }

        public string ReadOnlyStartDate => DateFormatter.ToDate(StartDate, "---");

        public DateTime StartDate
        {
            get => GetNotifyProperty<DateTime>();
            set => SetNotifyProperty(value);
        }

        public Location Location
        {
            get => GetNotifyProperty<Location>();
            set
            {
                // The lists are rebuilt only when the location actually changed; for NoLocation,
                // whose Site is null, both lists fall back to every site and location in the
                // store.
                if (SetNotifyProperty(value))
                {
                    LoadAvailableSites(value.Site?.Region);
                    LoadAvailableLocations(value.Site);
                    OnPropertyChanged(nameof(Location));
                    OnPropertyChanged(nameof(Site));
                    OnPropertyChanged(nameof(Region));
                }

                // Validation runs on every assignment, even an unchanged one, so reassigning the
                // same value refreshes the error state.
                string errorMsg = null;
                if (Location == null || Location == NoLocation)
                {
                    errorMsg = string.Format(LibraryResources.DataValidation_CannotBeEmpty, LocalResources.Location);
                }
                SetErrors(errorMsg, nameof(Location));
            }
        }

        public Site Site
        {
            // Site and Region are derived from Location rather than stored; the sentinels stand in
            // when a link in the chain is null.
            get => Location?.Site ?? NoSite;
            set
            {
                // Picking a different site selects its first location, or NoLocation when it has
                // none; the Location setter then raises change events for all three pickers.
                if (value != Location?.Site)
                {
                    Location = value?.Locations.FirstOrDefault() ?? NoLocation;
                }
            }
        }

        public Region Region
        {
            get => Location?.Site?.Region ?? NoRegion;
            set
            {
                // Picking a different region selects its first site through the Site setter, which
                // in turn selects that site's first location.
                if (value != Site?.Region)
                {
                    Site = value?.Sites.FirstOrDefault() ?? NoSite;
                }
            }
        }

        public IEnumerable<Location> AvailableLocations
        {
            get => GetNotifyProperty<IEnumerable<Location>>();
            private set => SetNotifyProperty(value);
        }

        public IEnumerable<Site> AvailableSites
        {
            get => GetNotifyProperty<IEnumerable<Site>>();
            private set => SetNotifyProperty(value);
        }

        public IEnumerable<Region> AvailableRegions
        {
            get => GetNotifyProperty<IEnumerable<Region>>();
            private set => SetNotifyProperty(value);
        }

        public bool IsDuplicateStartDate
        {
            get => GetNotifyProperty<bool>();
            set => SetNotifyProperty(value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(propertyName);

            // Need to refresh commands because inherited property in fields does not notify itself that command CanExecute has changed
            RelayCommand.RequestRequeryAllCommands();
        }

        /// <summary>
        /// IsDuplicateStartDate is set from outside; this turns it into an error on StartDate, or
        /// clears the error when it is false.
        /// </summary>
        public void ValidateStartDate()
        {
            string errorMsg = null;
            if (IsDuplicateStartDate)
            {
                errorMsg = string.Format(LocalResources.Validation_ValueAlreadyExists, LocalResources.StartDate);
            }
            SetErrors(errorMsg, nameof(StartDate));
        }

        private void LoadAvailableLocations(Site site)
        {
            var locations = (site?.Locations ?? _store.Locations).ToList();
            locations.Insert(0, NoLocation);
            AvailableLocations = locations;
        }

        private void LoadAvailableSites(Region region)
        {
            // Sites without locations are left out. Example: a region with site A (no locations)
            // and site B (two locations) yields [None, B].
            var sites = (region?.Sites ?? _store.Sites).Where(site => site.Locations.Any()).ToList();
            sites.Insert(0, NoSite);
            AvailableSites = sites;
        }

        private void LoadAvailableRegions()
        {
            // A region is offered only when at least one of its sites has a location.
            var regions = _store.Regions.Where(region => region.Sites.Any(site => site.Locations.Any())).ToList();
            regions.Insert(0, NoRegion);
            AvailableRegions = regions;
        }

    }
}
