/*
 * Turns a user's access level into a list of pickable regions, sites, locations or analyzers, and
 * keeps the user's access items in step with the ids chosen. The constructor fixes the level from
 * the user, and every switch below branches on it, so one instance edits only one kind of item.
 * GetAccessTypeOptions and GetSelectedOptionIds feed a picker. SetSelectedOptions writes the picks
 * back by marking, adding or dropping items in the user's own collection, without saving anything
 * itself. Lookup lists are fetched lazily and cached per instance.
 */
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;

namespace SelvaRa.Services.DataGuard
{
    public class UserAccessLevelService
    {
        /// <summary>
        /// Lookup caches; each stays null until its getter first runs, then is reused for the life
        /// of this instance.
        /// </summary>
        private IEnumerable<Region> _regions;

        private IEnumerable<Site> _sites;

        private IEnumerable<Location> _locations;

        private IEnumerable<Analyzer> _analyzers;

        private User _user;

        public UserAccessLevelService(User user)
        {
            _user = user;
            // Read once here, so a later change to the user's level is not seen by this instance.
            AccessLevel = _user.AccessLevelTypeEnum;
        }

        public AccessLevelType AccessLevel { get; }

        public IEnumerable<ControlledItem> GetAccessTypeOptions()
        {
            switch (AccessLevel)
            {
                case AccessLevelType.Region:
                    return GetRegions().Select(p => new ControlledItem(p.RegionId, p.Description));
                case AccessLevelType.Site:
                    return GetSites().Select(p => new ControlledItem(p.SiteId, p.Description));
                case AccessLevelType.Location:
                    return GetLocations().Select(p => new ControlledItem(p.LocationId, p.Description));
                case AccessLevelType.Analyzer:
                    return GetAnalyzers().Select(p => new ControlledItem(p.AnalyzerId, StringFormat.Analyzer(p)));
                default:
                    // An unhandled level yields null, not an empty sequence, so callers must check
                    // for it.
                    return null;
            }
        }

        public IEnumerable<int> GetSelectedOptionIds()
        {
            // An item with no id for the current level counts as 0, so items of another level show
            // up as 0 rather than being skipped.
            return _user.UserAccessLevelItems.Where(p => !p.IsMarkedForDeletion).Select(p => GetItemOptionId(p) ?? 0).ToList();
        }
            
        public void SetSelectedOptions(IEnumerable<int> optionIds)
        {
            // Every pick starts unmarked, so an item unticked and ticked again is kept.
            foreach(var item in _user.UserAccessLevelItems)
                item.IsMarkedForDeletion = false;
            switch (AccessLevel)
            {
                case AccessLevelType.Region:
                    // Marks each item whose region id is missing or not picked, which also marks
                    // items left over from another access level.
                    foreach(var item in _user.UserAccessLevelItems.Where(p => p.RegionId == null || !optionIds.Contains(p.RegionId.Value)))
                        item.IsMarkedForDeletion = true;

                    // For example, with saved regions 3 and 5 and picks {5, 7}, item 3 was marked
                    // above, item 5 stays unmarked, and only 7 reaches this loop. The filter is
                    // lazy, so a repeated id sees the item just added and is not added twice.
                    foreach (var newId in optionIds.Where(id => !_user.UserAccessLevelItems.Any(p => p.RegionId == id)))
                    {
                        // First throws if the picked id is not in the fetched list; the navigation
                        // property is filled so GetItemOptionDescription can read it before any
                        // save.
                        var newItem = new UserAccessLevelItem { UserId = _user.UserId, RegionId = newId, Region = GetRegions().First(p => p.RegionId == newId) };
                        _user.UserAccessLevelItems.Add(newItem);
                    }
                    break;
                case AccessLevelType.Site:
                    // Same steps as the region case, keyed on site id.
                    foreach(var item in _user.UserAccessLevelItems.Where(p => p.SiteId == null || !optionIds.Contains(p.SiteId.Value)))
                        item.IsMarkedForDeletion = true;

                    foreach(var newId in optionIds.Where(id => !_user.UserAccessLevelItems.Any(p => p.SiteId == id)))
                    {
                        var newItem = new UserAccessLevelItem { UserId = _user.UserId, SiteId = newId, Site = GetSites().First(p => p.SiteId == newId) };
                        _user.UserAccessLevelItems.Add(newItem);
                    }
                    break;
                case AccessLevelType.Location:
                    foreach(var item in _user.UserAccessLevelItems.Where(p => p.LocationId == null || !optionIds.Contains(p.LocationId.Value)))
                        item.IsMarkedForDeletion = true;

                    foreach(var newId in optionIds.Where(id => !_user.UserAccessLevelItems.Any(p => p.LocationId == id)))
                    {
                        var newItem = new UserAccessLevelItem { UserId = _user.UserId, LocationId = newId, Location = GetLocations().First(p => p.LocationId == newId) };
                        _user.UserAccessLevelItems.Add(newItem);
                    }
                    break;
                case AccessLevelType.Analyzer:
                    foreach(var item in _user.UserAccessLevelItems.Where(p => p.AnalyzerId == null || !optionIds.Contains(p.AnalyzerId.Value)))
                        item.IsMarkedForDeletion = true;

                    foreach(var newId in optionIds.Where(id => !_user.UserAccessLevelItems.Any(p => p.AnalyzerId == id)))
                    {
                        var newItem = new UserAccessLevelItem { UserId = _user.UserId, AnalyzerId = newId, Analyzer = GetAnalyzers().First(p => p.AnalyzerId == newId) };
                        _user.UserAccessLevelItems.Add(newItem);
                    }
                    break;
            }

            // Copied with ToList because items are removed inside the loop. A new item that is
            // marked is dropped outright, while a stored one stays in the collection flagged for
            // deletion.
            foreach (var item in _user.UserAccessLevelItems.ToList())
            {
                if (item.IsNew && item.IsMarkedForDeletion)
                    _user.UserAccessLevelItems.Remove(item);
            }
        }

        public int? GetItemOptionId(UserAccessLevelItem item)
        {
            switch (AccessLevel)
            {
                case AccessLevelType.Region:
                    return item.RegionId;
                case AccessLevelType.Site:
                    return item.SiteId;
                case AccessLevelType.Location:
                    return item.LocationId;
                case AccessLevelType.Analyzer:
                    return item.AnalyzerId;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Static and given the level explicitly, so it needs no service instance; it returns null
        /// when the related entity is not loaded.
        /// </summary>
        public static string GetItemOptionDescription(AccessLevelType accessLevel, UserAccessLevelItem item)
        {
            switch (accessLevel)
            {
                case AccessLevelType.Region:
                    return item.Region?.Description;
                case AccessLevelType.Site:
                    return item.Site?.Description;
                case AccessLevelType.Location:
                    return item.Location?.Description;
                case AccessLevelType.Analyzer:
                    return item.Analyzer == null ? null : StringFormat.Analyzer(item.Analyzer);
                default:
                    return null;
            }
        }

        public IEnumerable<Region> GetRegions()
        {
            // Assigns and returns in one step; the fetch runs at most once per instance unless it
            // returns null.
            return _regions = _regions ?? LocationDataService.FetchAllHvdsdbRegions();
        }

        public IEnumerable<Site> GetSites()
        {
            return _sites = _sites ?? LocationDataService.FetchAllHvdsdbSites();
        }

        public IEnumerable<Location> GetLocations()
        {
            return _locations = _locations ?? LocationDataService.FetchAllHvdsdbLocations();
        }

        public IEnumerable<Analyzer> GetAnalyzers()
        {
            return _analyzers = _analyzers ?? AnalyzerDataService.FetchAllHvdsdbAnalyzers();
        }
    }

    /// <summary>
    /// Id and display text pair handed out as one pickable option.
    /// </summary>
    public class ControlledItem
    {
        public ControlledItem(int id, string description)
        {
            Id = id;
            Description = description;
        }

        public int Id { get; }

        public string Description { get; }
    }
}
