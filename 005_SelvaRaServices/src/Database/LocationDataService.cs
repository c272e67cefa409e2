using SelvaRa.Services.DataGuard.Audit;
using SelvaRa.Library.Extensions;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Events;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Services.DataAccess;

namespace SelvaRa.Services.Database
{
    public class LocationDataService : DataServiceBase, IDisposable
    {
        /// <summary>
        /// Flags values combine, so one save can report several problems at once, for example
        /// duplicate site name plus too many analyzers gives 18.
        /// </summary>
        [Flags]
        public enum SaveGeoResult
        {
            Success = 0,
            SaveError = 1,
            TooManyAnalyzers = 2,
            DuplicateAnalyzerID = 4,
            DuplicateLocationName = 8,
            DuplicateSiteName = 16,
            DuplicateRegionName = 32
        }

        private HVDSContext _context;
        private bool _keepContextOpen;

        public LocationDataService(DataSourceType sourceType = DataSourceType.HvdsDb) : base(sourceType) {}

        /// <summary>
        /// Opening replaces any existing context, disposing it first, and makes later calls share
        /// this one until CloseContext.
        /// </summary>
        public void OpenContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true, bool lazyLoading = false)
        {
            if (_context != null)
            {
                _context.Dispose();
            }
            _context = CreateContext(proxyCreationEnabled, autoDetectChangesEnabled);
            _context.Configuration.LazyLoadingEnabled = lazyLoading;
            _keepContextOpen = true;
        }

        public void CloseContext()
        {
            if (_context != null)
            {
                _context.Dispose();
            }
            _context = null;
            _keepContextOpen = false;
        }

        private HVDSContext GetContext(bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true)
        {
            // With a kept-open context the proxy and change-detection arguments are ignored and
            // the shared context is returned.
            return _keepContextOpen ? _context : CreateContext(proxyCreationEnabled, autoDetectChangesEnabled);
        }

        private void CleanUpContext(HVDSContext context)
        {
            // A shared context is left alive; only per-call contexts are disposed here.
            if (!_keepContextOpen && context != null)
            {
                context.Dispose();
            }
        }

        #region Fetch

        /// <summary>
        /// Return all of the analyzers in the database ordered by AnalyzerType and SerialNumber.
        /// </summary>
        /// <returns></returns>
        public List<Analyzer> FetchAllAnalyzers(bool withTracking = false)
        {
            // Tracking off also turns off proxy creation and change detection for a per-call
            // context.
            var ctx = GetContext(withTracking, withTracking);
            try
            {
                var query = ctx.Analyzers.Include("AnalyzerHistories.Location.Site.Region");
                if (!withTracking)
                {
                    query = query.AsNoTracking();
                }
                var analyzers = query
                    .OrderBy(p => p.AnalyzerTypeId)
                    .ThenBy(p => p.SerialNumber)
                    .ToList();
                return analyzers;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError(nameof(Analyzer), DataSourceType);
                Log.Error("Failed to fetch analyzers.", ex);
            }
            finally
            {
                CleanUpContext(ctx);
            }
            // Any failure is logged and an empty list is returned, so callers cannot tell an error
            // from an empty table.
            return new List<Analyzer>();
        }

        /// <summary>
        /// Return all of the locations in the database ordered by description.
        /// </summary>
        /// <returns></returns>
        public List<Location> FetchAllLocations(bool withTracking = false)
        {
            var ctx = GetContext(withTracking, withTracking);
            try
            {
                var query = ctx.Locations.Include("Site.Region").Include("AnalyzerHistories");
                if (!withTracking)
                {
                    query = query.AsNoTracking();
                }

                var locations = query.OrderBy(p => p.Description).ToList();
                return locations;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError(nameof(Location), DataSourceType);
                Log.Error("Failed to fetch locations.", ex);
            }
            finally
            {
                CleanUpContext(ctx);
            }
            return new List<Location>();
        }

        /// <summary>
        /// Return all of the sites in the database oredered by description.
        /// </summary>
        /// <returns></returns>
        public List<Site> FetchAllSites(bool withTracking = false)
        {
            var ctx = GetContext(withTracking, withTracking);
            try
            {
                var query = ctx.Sites.Include("Region").Include("Locations");
                if (!withTracking)
                {
                    query = query.AsNoTracking();
                }

                var sites = query.OrderBy(p => p.Description).ToList();
                return sites;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError(nameof(Site), DataSourceType);
                Log.Error("Failed to fetch sites.", ex);
            }
            finally
            {
                CleanUpContext(ctx);
            }
            return new List<Site>();
        }

        /// <summary>
        /// Return all of the regions in the database ordered by description.
        /// </summary>
        /// <returns></returns>
        public List<Region> FetchAllRegions(bool withTracking = true)
        {
            var ctx = GetContext(withTracking, withTracking);
            try
            {
                var query = ctx.Regions.Include("Sites.Locations");
                if (!withTracking)
                {
                    query = query.AsNoTracking();
                }

                var regions = query.OrderBy(p => p.Description).ToList();
                return regions;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError(nameof(Region), DataSourceType);
                Log.Error("Failed to fetch regions.", ex);
            }
            finally
            {
                CleanUpContext(ctx);
            }
            return new List<Region>();
        }

        #endregion Fetch

        #region Update/Insert

        /// <summary>
        /// Save changes to the context. If the context is open changes are saved to that context otherwise a new one
        /// is created.
        /// </summary>
        /// <param name="analyzers"></param>
        /// <param name="locations"></param>
        /// <param name="sites"></param>
        /// <param name="regions"></param>
        /// <param name="signer"></param>
        /// <param name="comments">General comments about the changes.</param>
        /// <returns></returns>
        public SaveGeoResult SaveContextChanges(IEnumerable<Analyzer> analyzers, IEnumerable<Location> locations, 
            IEnumerable<Site> sites, IEnumerable<Region> regions, User signer, string comments)
        {
            var result = SaveGeoResult.Success;
            // Saving works only against the context opened by OpenContext, since the entities
            // being saved must already be tracked there.
            var ctx = _context;
            try //SqlException and generic Exception
            {
                if (ctx != null)
                {
                    var nameChanged = false;
                    using (var dbContextTransaction = ctx.Database.BeginTransaction())
                    {
                        //This is a bit os a hack to deal with the fact that is necessary to create a new Site to add a
                        //Location and the new Site will have a null RegionType but the Site in the Location will not.
                        //To add the new Site and all new Locations this is necessary because we can't set the
                        //Region for the Site and the Site for the Location and have EF know which one to update first.
                        foreach (var site in sites)
                        {
                            // A new site with no region id loses its region reference so EF does
                            // not try to insert or reorder the region through it.
                            if (site.RegionId == null)
                            {
                                site.Region = null;
                            }
                        }
                        foreach (var location in locations)
                        {
                            if (location.SiteId == null)
                            {
                                location.Site = null;
                            }
                        }
                        // Histories are processed after their analyzers and before locations,
                        // sites and regions.
                        UpdateAddDeleteItems(analyzers);
                        foreach (var analyzer in analyzers)
                        {
                            UpdateAddDeleteItems(analyzer.AnalyzerHistories);
                        }
                        UpdateAddDeleteItems(locations);
                        UpdateAddDeleteItems(sites);
                        UpdateAddDeleteItems(regions);

                        // Duplicate checks run after the add and delete states are set, so they
                        // see the final tracked set.
                        CheckForDuplicates<Analyzer>(p => new {p.AnalyzerTypeId, p.SerialNumber}, SaveGeoResult.DuplicateAnalyzerID);
                        CheckForDuplicates<Location>(p => p.Description, SaveGeoResult.DuplicateLocationName);
                        CheckForDuplicates<Site>(p => p.Description, SaveGeoResult.DuplicateSiteName);
                        CheckForDuplicates<Region>(p => p.Description, SaveGeoResult.DuplicateRegionName);

                        // Any flag set here makes the transaction roll back and nothing is saved.
                        CheckForAnalyzerAuthorizationIssue();
                        if (result == SaveGeoResult.Success)
                        {
                            // This is read before SaveChanges, because saving resets every entry
                            // to Unchanged.
                            var historyChanged = ctx.ChangeTracker.Entries<AnalyzerHistory>().Any(p => p.State != EntityState.Unchanged);
                            var auditFactory = new GeographicAuditFactory();
                            // Audits are built from the pending change tracker state, so they must
                            // be gathered before SaveChanges.
                            var audits = auditFactory.GetAudits(ctx, signer, comments);
                            nameChanged = auditFactory.IsAnyAnalyzerNameChanged(ctx);
                            ctx.AppAudits.AddRange(audits);

                            ctx.SaveChanges();
                            dbContextTransaction.Commit();
                            // Events are raised only after commit, so listeners reload committed
                            // data.
                            EventBus.OnGeographyUpdated(this);
                            if (historyChanged || nameChanged)
                            {
                                EventBus.OnDataUpdated(this);
                            }
                            if (audits.Any())
                            {
                                EventBus.OnDsAuditTrailUpdated(this);
                            }
                        }
                        else
                        {
                            dbContextTransaction.Rollback();
                            // The geography event is raised on rollback as well.
                            EventBus.OnGeographyUpdated(this);
                        }
                    }
                }
                else
                {
                    Log.Error("LocationDataService.SaveContextChanges called without open context.");
                    result = SaveGeoResult.SaveError;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                AppErrorDataService.LogAddOrUpdateError("Geography");
                Log.Error("Error saving geography changes", ex);
                result = SaveGeoResult.SaveError;
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogAddOrUpdateError("Geography");
                Log.Error("General exception saving geography changes", ex);
                result = SaveGeoResult.SaveError;
            }

            return result;

            // Update/Add/delete the items entity framework knows about based on their IsNew and IsMarkedForDeletion
            // properties.
            void UpdateAddDeleteItems<T>(IEnumerable<T> itemList) where T : ObjectBase
            {
                // Entity framework keeps track of items it knows have been changed. If the user has marked some 
                // of them for deletion we need to combine those with the ones that came in.
                foreach (var item in _context.ChangeTracker.Entries<T>()
                                        .Where(p => p.Entity.IsMarkedForDeletion)
                                        .Select(p => p.Entity)
                                        .Union(itemList).ToList())
                {
                    _context.Set<T>(); // Make sure the set is known in this context.

                    //select the item or add it if it is new. The code below will mark it for deletion or
                    //update it as required based on IsNew and IsMarkedForDeletion properties.
                    if (item.IsNew)
                    {
                        var entity = _context.Entry(item);
                        //this item may be marked for deletion if the user created a new geography unit and
                        //marked it for delation.
                        if (item.IsMarkedForDeletion)
                        {
                            // A new item that is also marked for deletion was never stored, so it
                            // is detached rather than deleted.
                            entity.State = EntityState.Detached;
                        }
                        else
                        {
                            entity.State = EntityState.Added;
                        }
                    }
                    else
                    {
                        // Existing items that are not marked keep whatever state change tracking
                        // gave them.
                        if (item.IsMarkedForDeletion)
                        {
                            _context.Entry(item).State = EntityState.Deleted;
                        }
                    }
                }
            }

            void CheckForAnalyzerAuthorizationIssue()
            {
                var additionalLicenses = AnalyzerDataService.CheckAdditionalAnalyzerLicensesRequired(ctx);
                if (additionalLicenses > 0)
                {
                    result = result.SetFlags(SaveGeoResult.TooManyAnalyzers);
                }
            }

            //fist save check the locations in the DB for dupes of the item that is being saved,
            //if there is a match then there is a dupe saved previously to the DB in use

            //second after checking the database, check all of the entries that are being added/changed 
            // for dups. The logic is essentially two parts; first check the DB for entries that we are
            // changing that may match something previously saved, second check the new records coming in
            // for any dupes to one another.

            void CheckForDuplicates<T>(Func<T, object> uniqueID, SaveGeoResult duplicateError) where T : ObjectBase
            {
                // This loads the whole table into the context so that stored rows take part in the
                // duplicate grouping with pending ones.
                var dataSet = ctx.Set<T>().ToList();
                // Grouping runs over every tracked entity not marked for deletion, so two items
                // with the same key set the flag.
                var anyDupes = ctx.ChangeTracker.Entries<T>().Select(p => p.Entity).ToList()
                                  .Where(p => p.IsMarkedForDeletion == false) // exclude the ones being deleted
                                  .GroupBy(uniqueID)
                                  .Where(p => p.Count() > 1).Any();
                if (anyDupes)
                {
                    result = result.SetFlags(duplicateError);
                }
            }
        }

        #endregion Update/Insert

        #region Delete

        private bool DeleteGeographyItem<T>(T entity, User signer, string comments) where T : ObjectBase
        {
            var objType = typeof(T);
            // Analyzers need their access level items and histories removed too, so they must go
            // through DeleteAnalyzer.
            if (objType == typeof(Analyzer))
            {
                throw new ArgumentException("Call Delete Analyzer instead");
            }
            if (objType != typeof(Region) && objType != typeof(Site) && objType != typeof(Location))
            {
                throw new ArgumentException("T must be Region, Site, or Location.");
            }

            var ctx = GetContext(true, true);
            try
            {
                // Audits are generated from the Deleted state, so the state is set before asking
                // the factory.
                ctx.Entry(entity).State = EntityState.Deleted;

                var auditFactory = new GeographicAuditFactory();
                var audits = auditFactory.GetAudits(ctx, signer, comments);
                ctx.AppAudits.AddRange(audits);

                // Returns true only when at least one row was written.
                if (ctx.SaveChanges() > 0)
                {
                    EventBus.OnGeographyUpdated(this);
                    return true;
                }
            }
            catch (Exception ex)
            {
                var name = typeof(T).Name;
                AppErrorDataService.LogDeleteError(name);
                Log.Error($"Failed to delete {name}.", ex);
            }
            finally
            {
                CleanUpContext(ctx);
            }
            return false;
        }

        private bool DeleteAnalyzer(Analyzer entity, User signer, string comments)
        {
            // The using disposes the context even when it is the shared one opened by OpenContext,
            // leaving that field pointing at a disposed context.
            using (var ctx = GetContext(true, true))
            using (var dbContextTransaction = ctx.Database.BeginTransaction())
            {
                try
                {
                    //delete the UserAccessLevelItems for this analyzer - they are not automatically deleted by EF
                    //create a fake UserAccessLevelItem to use for delete so we don't have to track them with EF.
                    var userAccessLevels = ctx.UserAccessLevelItems.Where(p => p.AnalyzerId == entity.AnalyzerId).Select(p => p.UserAccessLevelItemId).ToList();
                    foreach (var userAccessLevel in userAccessLevels)
                    {
                        // Stub entities with only the key let EF issue the deletes without loading
                        // the rows.
                        var item = new UserAccessLevelItem { UserAccessLevelItemId = userAccessLevel };
                        ctx.Entry(item).State = EntityState.Deleted;
                    }
                    // Access level rows are deleted first, inside the same transaction, so a later
                    // failure rolls them back too.
                    ctx.SaveChanges();

                    //Analyzer history items should be removed by EF because of the relationship defined in the EF model,
                    //but we need to track the items being deleted for this analyzer so we can create a new backup audit trail for this analyzer.
                    ctx.Entry(entity).State = EntityState.Deleted;
                    // Histories are marked explicitly so the audit factory sees each deleted
                    // history.
                    foreach (var item in ctx.AnalyzerHistories.Where(p => p.AnalyzerId == entity.AnalyzerId))
                    {
                        ctx.Entry(item).State = EntityState.Deleted;
                    }

                    var auditFactory = new GeographicAuditFactory();
                    var audits = auditFactory.GetAudits(ctx, signer, comments);
                    ctx.AppAudits.AddRange(audits);
                    if (ctx.SaveChanges() > 0)
                    {
                        // Without a commit the disposed transaction rolls back, including the
                        // access level deletes.
                        dbContextTransaction.Commit();
                        EventBus.OnGeographyUpdated(this);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    var name = typeof(Analyzer).Name;
                    AppErrorDataService.LogDeleteError(name);
                    Log.Error($"Failed to delete {name}.", ex);
                }
                finally
                {
                    CleanUpContext(ctx);
                }
            }
            return false;
        }

        #endregion Delete

        public void Dispose()
        {
            CloseContext();
        }

        // Static versions of all of the above functions that only query HVDSDB
        // These are conveince functions for the view models so they don't have to wrap everything in using blocks.

        #region static

        public static List<Analyzer> FetchAllHvdsdbAnalyzers()
        {
            // Each static helper uses its own service with no open context, so the call creates
            // and disposes a context of its own.
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.FetchAllAnalyzers();
        }

        public static List<Location> FetchAllHvdsdbLocations()
        {
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.FetchAllLocations();
        }

        public static List<Site> FetchAllHvdsdbSites()
        {
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.FetchAllSites();
        }

        public static List<Region> FetchAllHvdsdbRegions()
        {
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.FetchAllRegions();
        }

        public static bool DeleteHvdsdbRegion(Region region, User signer, string comments)
        {
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.DeleteGeographyItem(region, signer, comments);
        }

        public static bool DeleteHvdsdbSite(Site site, User signer, string comments)
        {
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.DeleteGeographyItem(site, signer, comments);
        }

        public static bool DeleteHvdsdbLocation(Location location, User signer, string comments)
        {
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.DeleteGeographyItem(location, signer, comments);
        }

        public static bool DeleteHvdsdbAnalyzer(Analyzer analyzer, User signer, string comments)
        {
            using (var ds = new LocationDataService(DataSourceType.HvdsDb))
                return ds.DeleteAnalyzer(analyzer, signer, comments);
        }

        #endregion
    }
}
