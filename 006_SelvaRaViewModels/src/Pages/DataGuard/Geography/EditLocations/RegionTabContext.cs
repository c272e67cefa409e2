/*
 * Manages the region tab: a sorted list of EditRegionVM, an editable RegionName, and a
 * multi-select SiteSelector over all of the store's sites. UpdateSelection compares the ticked
 * sites with the region's Sites, detaching unticked sites and moving newly ticked sites out of
 * their former region. Each site's Region and RegionId are kept in step with region.Sites.
 * SiteModified from the store rebuilds the selector, and OnRegionModified is raised after update
 * and delete. The nested SelectableSite reports whether each site belongs to the selected region
 * or to another one.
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
    public class RegionTabContext : GeographicTabContext<EditRegionVM>
    {
        public RegionTabContext(GeographyEditStore store) : base(DsResources.Regions, store)
        {
            // SiteSelector must exist before UpdateAvailableSites fills it and ReloadList selects
            // an item.
            SiteSelector = new ListSelector<Site>();
            UpdateAvailableSites();
            store.SiteModified += HandleSiteModified;
            ReloadList();
        }

        public override void ReloadList()
        {
            var oldSelected = SelectedItem;
            _items = new ObservableCollection<EditRegionVM>(_store.Regions.OrderBy(p => p.Description).Select(p => new EditRegionVM(p)));
            OnPropertyChanged(nameof(Items));
            // The selection is matched by Description because the wrappers are new objects. It
            // falls back to the first item, or to null when the list is empty.
            var newSelected = oldSelected == null ? null : _items.FirstOrDefault(p => p.Description == oldSelected.Description);
            if (newSelected == null)
                newSelected = Items.FirstOrDefault();
            SelectedItem = newSelected;
        }

        public override IEnumerable<EditRegionVM> Items => _items;
        private ObservableCollection<EditRegionVM> _items;

        protected override void LoadSelection(EditRegionVM item)
        {
            RegionName = item?.Description;
            SiteSelector.SetSelectedItems(item?.Region.Sites);
        }

        protected override void UpdateSelection(EditRegionVM item)
        {
            item.Description = RegionName;
            var region = item.Region;
            if (IsNew)
            {
                _store.Regions.Add(region);
                _items.Add(item);
            }

            // The list is copied first because the loop removes entries from region.Sites. Each
            // unticked site loses both its RegionId and its Region.
            var remove = region.Sites.ToList()
                .Where((value) => !SiteSelector.SelectedItems.Any(p => p.Value == value)).ToList();
            foreach (var site in remove)
            {
                site.RegionId = null;
                site.Region = null;
                region.Sites.Remove(site);
            }

            // Newly ticked sites leave their previous region's Sites before joining this one, so a
            // site sits in only one region's list. RegionId stays null while the region is
            // unsaved. For example, site S in R1 ticked under R2 is removed from R1.Sites and
            // added to R2.Sites.
            var add = SiteSelector.SelectedItems.Select(p => p.Value).Where(p => !region.Sites.Contains(p)).ToList();
            foreach (var site in add)
            {
                site.Region?.Sites.Remove(site);
                site.RegionId = region.IsNew ? null : (int?)region.RegionId;
                site.Region = region;
                region.Sites.Add(site);
            }
            _store.OnRegionModified(region);
        }

        private void HandleSiteModified(Site site)
        {
            //If the Sites list is modified, we need to reload the available Sites
            UpdateAvailableSites();
            // The selection is loaded again so the ticks apply to the rebuilt selector entries.
            LoadSelection(SelectedItem);
        }

        protected override EditRegionVM CreateNew()
        {
            return new EditRegionVM(new Region());
        }

        protected override void DeleteItem(EditRegionVM item)
        {
            var region = item.Region;
            region.IsMarkedForDeletion = true;
            // The back-references on each site are cleared before the collection is emptied. The
            // sites stay in the store with no region.
            foreach (var site in region.Sites)
            {
                site.RegionId = null;
                site.Region = null;
            }
            region.Sites.Clear();
            _items.Remove(item);
            _store.Regions.Remove(region);
            _store.OnRegionModified(region);
        }

        public override bool HasPendingChanges()
        {
            // The count check and the membership check together catch a swapped site. For example,
            // Sites {A,B} with ticks {A,C} have equal counts, but C is not in Sites, so the result
            // is true.
            return IsEditing &&
                (IsNew ||
                 RegionName != SelectedItem.Description ||
                 SiteSelector.SelectedItems.Count != SelectedItem.Region.Sites.Count ||
                 SiteSelector.SelectedItems.Any(p => !SelectedItem.Region.Sites.Contains(p.Value)));
        }

        public string RegionName
        {
            get => GetNotifyProperty<string>(nameof(RegionName));
            set
            {
                SetNotifyProperty(value, Notifier.NotifyType.OnChange, nameof(RegionName));
                Validate();
            }
        }

        public ListSelector<Site> SiteSelector { get; }

        private void UpdateAvailableSites()
        {
            // Each new SelectableSite subscribes to this context's PropertyChanged in its
            // constructor.
            SiteSelector.ClearAll();
            SiteSelector.AddRange(_store.Sites.Select(p => new SelectableSite(this, p)));
        }

        private void Validate()
        {
            IEnumerable<string> errors = null;
            if (IsEditing)
                GeographicValidation.ValidateRegionName(RegionName?.Trim(), SelectedItem?.Region, _store.Regions, out errors);
            SetErrors(errors, nameof(RegionName));
        }

        protected override void OnIsEditingChanged()
        {
            Validate();
        }

        private class SelectableSite : SelectableItem<Site>
        {
            public SelectableSite(RegionTabContext parent, Site value) : base(value)
            {
                _parent = parent;
                _parent.PropertyChanged += HandleParentPropertyChanged;
            }

            public override string Name => Value?.Description;

            /// <summary>
            /// Both flags are false for a site with no region. Otherwise exactly one holds,
            /// depending on whether the site's region is the selected region.
            /// </summary>
            public bool IsAssignedOther => Value.Region != null && Value.Region != _parent.SelectedItem?.Region;

            public bool IsAssignedThis => Value.Region != null && Value.Region == _parent.SelectedItem?.Region;

            private void HandleParentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // The flags depend only on the selected item, so both are raised again only when
                // SelectedItem changes.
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

            private RegionTabContext _parent;
        }
    }
}
