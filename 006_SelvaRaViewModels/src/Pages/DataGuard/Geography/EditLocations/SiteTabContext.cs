/*
 * Manages the site tab: a sorted list of EditSiteVM, an editable SiteName, a single parent region
 * chosen from AvailableRegions with a "none" entry first, and a LocationSelector for ticking
 * locations. UpdateSelection relinks the site between regions' Sites lists. It then compares the
 * ticked locations with site.Locations, moving each location out of any previous site.
 * RegionModified and LocationModified from the store rebuild the choices and reload the selection.
 * OnSiteModified is raised after update and delete, and LocationTabContext reacts to it by
 * reloading its own selection.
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
    public class SiteTabContext : GeographicTabContext<EditSiteVM>
    {
        public SiteTabContext(GeographyEditStore store) : base(DsResources.Sites, store)
        {
            // NoRegion is created first because UpdateAvailableRegions inserts it, and the Region
            // getter falls back to it. LocationSelector must exist before it is filled and before
            // ReloadList loads a selection.
            NoRegion = new EditRegionVM(new Region()
            {
                RegionId = -1,
                Description = DsResources.Geographic_None
            });

            UpdateAvailableRegions();

            LocationSelector = new ListSelector<Location>();
            UpdateAvailableLocations();

            _store.RegionModified += HandleRegionModified;
            _store.LocationModified += HandleLocationModified;

            ReloadList();
        }

        public override void ReloadList()
        {
            var oldSelected = SelectedItem;
            _items = new ObservableCollection<EditSiteVM>(_store.Sites.OrderBy(p => p.Description).Select(p => new EditSiteVM(p)));
            OnPropertyChanged(nameof(Items));
            // The selection is matched by Description across the new wrappers. It falls back to
            // the first item, or to null.
            var newSelected = oldSelected == null
                ? null
                : _items.FirstOrDefault(p => p.Description == oldSelected.Description);
            if (newSelected == null)
                newSelected = Items.FirstOrDefault();
            SelectedItem = newSelected;
        }

        public override IEnumerable<EditSiteVM> Items => _items;
        private ObservableCollection<EditSiteVM> _items;

        protected override void LoadSelection(EditSiteVM item)
        {
            SiteName = item?.Description;
            // The region entry is matched by reference. Without a match, null is stored and the
            // getter reports NoRegion.
            Region = AvailableRegions.FirstOrDefault(p => p.Region == item?.Region);
            LocationSelector.SetSelectedItems(item?.Site.Locations);
        }

        protected override void UpdateSelection(EditSiteVM item)
        {
            item.Description = SiteName;
            var site = item.Site;
            if (IsNew)
            {
                _store.Sites.Add(site);
                _items.Add(item);
            }

            // Unlike the location tab, this Region setter stores NoRegion as given, so it is
            // mapped to null here before comparing. RegionId stays null while the new region is
            // unsaved.
            var region = Region == NoRegion ? null : Region?.Region;
            if (region != site.Region)
            {
                site.Region?.Sites.Remove(site);
                site.RegionId = region == null || region.IsNew ? null : (int?)region.RegionId;
                site.Region = region;
                region?.Sites.Add(site);
            }

            // The list is copied before the loop because the loop removes entries from
            // site.Locations. Unticked locations lose their SiteId and Site.
            var remove = site.Locations.ToList()
                .Where((value) => !LocationSelector.SelectedItems.Any(p => p.Value == value)).ToList();
            foreach (var location in remove)
            {
                location.SiteId = null;
                location.Site = null;
                site.Locations.Remove(location);
            }

            // Ticked locations that belong to another site are removed from that site's Locations
            // first, so each location has one owner. SiteId is null while this site is new.
            var add = LocationSelector.SelectedItems.Select(p => p.Value).Where(p => !site.Locations.Contains(p)).ToList();
            foreach (var location in add)
            {
                location.Site?.Locations.Remove(location);
                location.SiteId = site.IsNew ? null : (int?)site.SiteId;
                location.Site = site;
                site.Locations.Add(location);
            }
            // LocationTabContext handles this event by reloading its selection and site choices.
            _store.OnSiteModified(site);
        }

        private void HandleRegionModified(Region region)
        {
            // The region list is rebuilt, so the selection is loaded again to pick the new
            // matching wrapper.
            UpdateAvailableRegions();
            LoadSelection(SelectedItem);
        }

        private void HandleLocationModified(Location obj)
        {
            // The location entries are rebuilt from the store, and the ticks are loaded again from
            // the selected site.
            UpdateAvailableLocations();
            LoadSelection(SelectedItem);
        }

        protected override EditSiteVM CreateNew()
        {
            return new EditSiteVM(new Site());
        }

        protected override void DeleteItem(EditSiteVM item)
        {
            var site = item.Site;
            site.IsMarkedForDeletion = true;
            // The locations are detached but stay in the store. The site also leaves its region's
            // Sites before the store removes it.
            foreach (var location in site.Locations)
            {
                location.SiteId = null;
                location.Site = null;
            }
            site.Locations.Clear();
            site.Region?.Sites.Remove(site);
            site.RegionId = null;
            site.Region = null;
            _items.Remove(item);
            _store.Sites.Remove(site);
            _store.OnSiteModified(site);
        }

        public override bool HasPendingChanges()
        {
            if (!IsEditing) return false;
            if (IsNew) return true;
            if (SiteName != SelectedItem.Description) return true;
            // NoRegion counts as null. Equal location counts with a different member still count
            // as a change, which the check on the next return catches.
            if ((Region == NoRegion ? null : Region?.Region) != SelectedItem.Region ||
                LocationSelector.SelectedItems.Count != SelectedItem.Site.Locations.Count)
                return true;
            return LocationSelector.SelectedItems.Any(p => !SelectedItem.Site.Locations.Contains(p.Value));
        }

        public string SiteName
        {
            get => GetNotifyProperty<string>(nameof(SiteName));
            set
            {
                SetNotifyProperty(value, Notifier.NotifyType.OnChange, nameof(SiteName));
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
            allRegions.Insert(0, NoRegion);
            AvailableRegions = allRegions;
        }

        public EditRegionVM Region
        {
            get => GetNotifyProperty<EditRegionVM>(nameof(Region)) ?? NoRegion;
            // The setter is plain. Choosing a region does not filter locations here, and
            // NotifyType.Always is used.
            set => SetNotifyProperty(value, Notifier.NotifyType.Always, nameof(Region));
        }

        public ListSelector<Location> LocationSelector { get; }

        private void UpdateAvailableLocations()
        {
            // The selector is cleared and refilled with one SelectableLocation per store location.
            // Each one subscribes to this context's PropertyChanged.
            LocationSelector.ClearAll();
            LocationSelector.AddRange(_store.Locations.Select(p => new SelectableLocation(this, p)));
        }

        private void Validate()
        {
            IEnumerable<string> errors = null;
            if (IsEditing)
                GeographicValidation.ValidateSiteName(SiteName?.Trim(), SelectedItem?.Site, _store.Sites, out errors);
            SetErrors(errors, nameof(SiteName));
        }

        protected override void OnIsEditingChanged()
        {
            Validate();
        }

        private readonly EditRegionVM NoRegion;

        private class SelectableLocation : SelectableItem<Location>
        {
            public SelectableLocation(SiteTabContext parent, Location value) : base(value)
            {
                _parent = parent;
                _parent.PropertyChanged += HandleParentPropertyChanged;
            }

            public override string Name => Value?.Description;

            /// <summary>
            /// A location with no site is neither assigned to this site nor to another.
            /// </summary>
            public bool IsAssignedOther => Value.Site != null && Value.Site != _parent.SelectedItem?.Site;

            public bool IsAssignedThis => Value.Site != null && Value.Site == _parent.SelectedItem?.Site;

            private void HandleParentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Both flags change only with the selected site, so they are raised again only
                // then.
                if (e.PropertyName == nameof(_parent.SelectedItem))
                {
                    OnPropertyChanged(nameof(IsAssignedOther));
                    OnPropertyChanged(nameof(IsAssignedThis));
                }
            }

            public override void Dispose()
            {
                // Dispose unsubscribes from the parent's PropertyChanged.
                _parent.PropertyChanged -= HandleParentPropertyChanged;
            }

            SiteTabContext _parent;
        }
    }
}
