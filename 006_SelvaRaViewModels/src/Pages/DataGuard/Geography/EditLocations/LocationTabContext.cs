/*
 * Manages the location tab of the geography editor. It wraps the store's locations in
 * EditLocationVM objects sorted by description, copies the selected one into the editable
 * LocationName, Region and Site properties, and writes them back in UpdateSelection. Writing back
 * moves the Location between sites' Locations collections and keeps SiteId and Site in step. The
 * Region and Site pickers drive each other: a region narrows the site list, and a site sets its
 * region. Store events about region and site changes rebuild the pickers, and OnLocationModified
 * is raised after every update or delete.
 */
using SelvaRa.Library;
using SelvaRa.Library.Wpf;
using SelvaRa.Objects.Data;
using SelvaRa.Services.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SelvaRa.Localization;

namespace SelvaRa.ViewModels.Pages.DataGuard.Geography.EditLocations
{
    public class LocationTabContext : GeographicTabContext<EditLocationVM>
    {
        public LocationTabContext(GeographyEditStore store) : base(DsResources.Locations, store)
        {
            // The sentinel entries, with id -1, stand for "no site" and "no region". They must
            // exist before UpdateAvailableRegions, which inserts NoRegion, and before ReloadList,
            // because the Site and Region getters fall back to them.
            NoSite = new EditSiteVM(new Site()
            {
                SiteId = -1,
                Description = DsResources.Geographic_None
            });

            NoRegion = new EditRegionVM(new Region()
            {
                RegionId = -1,
                Description = DsResources.Geographic_None
            });

            UpdateAvailableRegions();

            _store.RegionModified += HandleRegionModified;
            _store.SiteModified += HandleSiteModified;

            ReloadList();
        }

        public override void ReloadList()
        {
            // The list is rebuilt with new wrapper objects, so the old selection is found again by
            // Description rather than by reference. For example, if "North" was selected, the new
            // "North" wrapper is picked. With no match the first item is used, and null when the
            // store is empty.
            var oldSelected = SelectedItem;
            _items = new ObservableCollection<EditLocationVM>(_store.Locations.OrderBy(p => p.Description).Select(p => new EditLocationVM(p)));
            // Items is raised by hand because _items is replaced by a new collection rather than
            // changed in place.
            OnPropertyChanged(nameof(Items));
            var newSelected = oldSelected == null
                ? null
                : _items.FirstOrDefault(p => p.Description == oldSelected.Description);
            if (newSelected == null)
                newSelected = Items.FirstOrDefault();
            SelectedItem = newSelected;
        }

        public override IEnumerable<EditLocationVM> Items => _items;
        private ObservableCollection<EditLocationVM> _items;

        protected override void LoadSelection(EditLocationVM item)
        {
            LocationName = item?.Description;
            // The site choices are narrowed to the region of the location's current site. When
            // that site or its region is null, all sites in the store are offered.
            var availableSites = GetAvailableSites(item?.Site?.Region);
            // If no wrapper matches, Site is set to null and its getter then reports NoSite.
            var site = availableSites.FirstOrDefault(p => p.Site == item?.Site);
            Site = site;
            AvailableSites = availableSites;
        }

        protected override void UpdateSelection(EditLocationVM item)
        {
            item.Description = LocationName;
            var location = item.Location;
            if (IsNew)
            {
                _store.Locations.Add(location);
                _items.Add(item);
            }

            // NoSite becomes null before it is compared, so a location with no site is not
            // relinked to the sentinel.
            var site = Site == NoSite ? null : Site.Site;
            if (site != location.Site)
            {
                // The link is kept on both sides. The location leaves its old site's Locations
                // before joining the new one. SiteId stays null while the site is unsaved (IsNew),
                // because it has no real id yet.
                location.Site?.Locations.Remove(location);
                location.SiteId = site == null || site.IsNew ? null : (int?)site.SiteId;
                location.Site = site;
                site?.Locations.Add(location);
            }

            // Other tabs listen for this. SiteTabContext rebuilds its location selector.
            _store.OnLocationModified(location);
        }

        private void HandleRegionModified(Region region)
        {
            UpdateAvailableRegions();
            // The region wrappers are rebuilt, so the selection is loaded again to point Region
            // and Site at the new objects.
            LoadSelection(SelectedItem);
        }

        private void HandleSiteModified(Site site)
        {
            //If the Sites list is modified, we need to reload the available Sites
            LoadSelection(SelectedItem);
        }

        protected override EditLocationVM CreateNew()
        {
            return new EditLocationVM(new Location());
        }

        /// <summary>
        /// Marked for deletion and removed from the store and from its site's Locations list.
        /// </summary>
        protected override void DeleteItem(EditLocationVM item)
        {
            // SiteId is cleared too, and OnLocationModified lets the site tab drop the location
            // from its selector.
            var location = item.Location;
            location.IsMarkedForDeletion = true;
            location.Site?.Locations.Remove(location);
            location.SiteId = null;
            location.Site = null;
            _items.Remove(item);
            _store.Locations.Remove(location);
            _store.OnLocationModified(location);
        }
        public override bool HasPendingChanges()
        {
            // The comparison is by reference against the selected item's Site. NoSite is mapped to
            // null, so leaving "none" selected on a location with no site is not counted as a
            // change.
            if (!IsEditing) return false;
            return IsNew ||
                LocationName != SelectedItem.Description ||
                (Site == NoSite ? null : Site?.Site) != SelectedItem.Site;
        }

        public string LocationName
        {
            get => GetNotifyProperty<string>(nameof(LocationName));
            set
            {
                SetNotifyProperty(value, Notifier.NotifyType.OnChange, nameof(LocationName));
                // The name is validated on every change, so errors update as the user types.
                Validate();
            }
        }

        public IEnumerable<EditRegionVM> AvailableRegions
        {
            get => GetNotifyProperty<IEnumerable<EditRegionVM>>(nameof(AvailableRegions));
            private set => SetNotifyProperty(value, Notifier.NotifyType.OnChange, nameof(AvailableRegions));
        }

        private void UpdateAvailableRegions()
        {
            var allRegions = _store.Regions.Select(p => new EditRegionVM(p)).ToList();
            // NoRegion sits at index 0, so "none" is the first choice.
            allRegions.Insert(0, NoRegion);
            AvailableRegions = allRegions;
        }

        public EditRegionVM Region
        {
            get => GetNotifyProperty<EditRegionVM>(nameof(Region)) ?? NoRegion;
            set
            {
                if (value == NoRegion)
                    value = null;
                // The site list is recalculated only when the stored region actually changes.
                // Clearing the region resets Site to NoSite if the current site belongs to a
                // region. A region that lacks the current site selects its first site, for example
                // East with sites A and B selects A, or NoSite when the region has no sites.
                // Otherwise the current site is picked again from the new list.
                if (SetNotifyProperty(value, Notifier.NotifyType.OnChange, nameof(Region)))
                {
                    var sites = GetAvailableSites(value?.Region);
                    if (value == null)
                    {
                        if (Site.Site.Region != null)
                            Site = NoSite;
                    }
                    else if (!value.Region.Sites.Any(p => p == Site.Site))
                    {
                        Site = sites.FirstOrDefault(p => p.Site == value.Region.Sites.FirstOrDefault());
                    }
                    else
                    {
                        Site = sites.FirstOrDefault(p => p.Site == Site.Site);
                    }
                    AvailableSites = sites;
                }
            }
        }

        public IEnumerable<EditSiteVM> AvailableSites
        {
            get => GetNotifyProperty<IEnumerable<EditSiteVM>>(nameof(AvailableSites));
            private set => SetNotifyProperty(value, Notifier.NotifyType.OnChange, nameof(AvailableSites));
        }

        public EditSiteVM Site
        {
            get => GetNotifyProperty<EditSiteVM>(nameof(Site)) ?? NoSite;
            set
            {
                if (value == NoSite)
                    value = null;
                // Region is stored directly through SetNotifyProperty rather than through the
                // Region setter. This skips that setter's site recalculation, so the two setters
                // cannot call each other in a loop. If no region entry matches, null is stored and
                // the getter reports NoRegion.
                if (SetNotifyProperty(value, Notifier.NotifyType.Always, nameof(Site)))
                {
                    var region = AvailableRegions.FirstOrDefault(p => p.Region == value?.Region);
                    SetNotifyProperty(region, Notifier.NotifyType.Always, nameof(Region));
                }
            }
        }

        private IEnumerable<EditSiteVM> GetAvailableSites(Region region)
        {
            // ToList takes a copy of the region's sites, while the null-region case uses the
            // store's list directly.
            IList<Site> sites = region == null ? _store.Sites : region.Sites.ToList();
            var options = sites.Select(p => new EditSiteVM(p)).ToList();
            options.Insert(0, NoSite);
            return options;
        }

        private void Validate()
        {
            IEnumerable<string> errors = null;
            // Errors are computed only while editing. Otherwise null is passed, which clears any
            // shown errors for LocationName.
            if (IsEditing)
                GeographicValidation.ValidateLocationName(LocationName?.Trim(), SelectedItem?.Location, _store.Locations, out errors);
            SetErrors(errors, nameof(LocationName));
        }

        protected override void OnIsEditingChanged()
        {
            // The name is validated again when editing starts or stops, so errors appear or
            // disappear with the mode.
            Validate();
        }

        private readonly EditSiteVM NoSite;
        private readonly EditRegionVM NoRegion;
    }
}
