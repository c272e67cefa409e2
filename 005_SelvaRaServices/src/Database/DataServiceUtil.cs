/*
 * Opens Entity Framework contexts for a chosen data source and runs searches, paged reads and
 * change tracking against them. Each public read method calls CreateHvContext with proxy creation
 * and change detection turned off, builds a query from the search filters and disposes the context
 * when done. CreateContext picks the context class by source type and, for any matched type,
 * passes its connection to AppRoleUtility.EnsureOpenAndActive before handing it back. A paged
 * search also checks row CRCs, but records a failure only for the HvdsDb source.
 * UpdateCollectionState first swaps parent navigation for foreign keys through
 * RemoveParentAndSetFK, then sets each item's entity state.
 */
using System.Collections.Generic;
using System.Reflection;
using SelvaRa.Library.Data.Queries;
using SelvaRa.Library.Logging;
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Events;
using SelvaRa.Objects.Search;
using SelvaRa.Objects.Search.Filters;
using SelvaRa.Services.DataAccess;
using SelvaRa.Services.Search.Filters;
using SelvaRa.Services.Sql;
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
namespace SelvaRa.Services.Database
{
    public static class DataServiceUtil
    {
        /// <summary>
        /// Returns false both when nothing matches and when the query throws, so a false result
        /// does not tell the caller which of the two happened.
        /// </summary>
        public static bool HasAny<T>(DataSourceType sourceType = DataSourceType.HvdsDb, IEnumerable<SearchFilter> filters = null) where T : ObjectBase
        {
            try
            {
                using (var ctx = CreateHvContext(sourceType, false, false))
                {
                    return ctx.Set<T>().AsSearchQuery(filters).Any();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error reading database in HasAny", ex);
                return false;
            }
        }

        public static PagedResult<T> FetchPagedSearch<T>(SearchData searchData, DataSourceType sourceType = DataSourceType.HvdsDb, IEnumerable<IQueryableFilter<T>> filters = null) where T : ObjectBase
        {
            try
            {
                using (var ctx = CreateHvContext(sourceType, false, false))
                {
                    var query = ctx.Set<T>().AsSearchQuery(searchData.Filters, searchData.NavProps);

                    if (filters != null)
                    {
                        // Extra filters go on after the search-data filters and before paging, so
                        // the page index and size apply to the narrowed query.
                        query = FilterUtils.ApplyFilters(query, filters);
                    }

                    var result = query.FetchPagedResult(searchData.PageIndex, searchData.PageSize, searchData.SortItems);

                    // CRCs are checked on the fetched rows, including the requested navigation
                    // properties, and the rows are still returned when the check fails.
                    var crcResult = CrcObjectService.VerifyObjectCrcs(result.Rows, searchData.NavProps);
                    // A CRC mismatch from any other source, such as an archive, is neither
                    // recorded nor raised as an event.
                    if (!crcResult.IsValid && sourceType == DataSourceType.HvdsDb)
                    {
                        TableInfoDataService.SetFailure(ctx, crcResult, save: true);
                        EventBus.OnCrcFailureDetected(null, true);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError(typeof(T).Name, sourceType);
                Log.Error("Error fetching paged result.", ex);
                DialogEventBus.ShowError(null, DsResources.Error_FetchFailed);
                // Any error ends in an empty result that keeps the requested page size, and the
                // user sees an error dialog instead of receiving an exception.
                return new PagedResult<T>(null, 0, 0, searchData.PageSize, 0);
            }
        }


        public static PagedInfo<T> FetchPagedInfo<T>(SearchData searchData, DataSourceType sourceType = DataSourceType.HvdsDb, IEnumerable<IQueryableFilter<T>> filters = null) where T : ObjectBase
        {
            try
            {
                using (var ctx = CreateHvContext(sourceType, false, false))
                {
                    var query = ctx.Set<T>().AsSearchQuery(searchData.Filters, searchData.NavProps);

                    if (filters != null)
                    {
                        query = FilterUtils.ApplyFilters(query, filters);
                    }

                    return query.FetchPagedInfo(searchData.PageIndex, searchData.PageSize, searchData.SortItems);
                }
            }
            catch (Exception ex)
            {
                AppErrorDataService.LogFetchListError(typeof(T).Name, sourceType);
                Log.Error("Error fetching paged info.", ex);
                // Unlike FetchPagedSearch, this rethrows after logging, and the bare throw keeps
                // the original stack trace.
                throw;
            }
        }

        //Context 
        internal static HVDSContext CreateHvContext(DbConnection existingConnection, bool contextOwnsConnection, bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true)
        {
            // Passes the flags through unchanged and, unlike CreateContext, never calls
            // EnsureOpenAndActive on the given connection.
            return new HVDSContext(existingConnection, contextOwnsConnection, proxyCreationEnabled, autoDetectChangesEnabled);
        }

        internal static HVDSContext CreateHvContext(DataSourceType sourceType = DataSourceType.HvdsDb, bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true, bool useConnectionPooling = true)
        {
            // The as cast yields null when CreateContext returns null for an unmatched source
            // type, or when the context it builds is not an HVDSContext.
            return CreateContext(sourceType, proxyCreationEnabled, autoDetectChangesEnabled, useConnectionPooling) as HVDSContext;
        }
        internal static DbContext CreateContext(DataSourceType sourceType, bool proxyCreationEnabled = true, bool autoDetectChangesEnabled = true, bool useConnectionPooling = true)
        {
            DbContext ctx;
            switch (sourceType)
            {
                // Master and HvdsDb build the same context under the same context name.
                case DataSourceType.Master:
                case DataSourceType.HvdsDb:
                    ctx = new HVDSContext(proxyCreationEnabled, autoDetectChangesEnabled, contextName: "HVDSContext", useConnectionPooling: useConnectionPooling);
                    break;
                case DataSourceType.HvdsArchiveViewDb:
                    // The archive view context, like the DataPro one below, is not given the
                    // pooling flag.
                    ctx = new HVDSArchiveViewContext(proxyCreationEnabled, autoDetectChangesEnabled);
                    break;
                case DataSourceType.HvdsArchiveDb:
                    ctx = new HVDSArchiveContext(proxyCreationEnabled, autoDetectChangesEnabled, useConnectionPooling: useConnectionPooling);
                    break;
                case DataSourceType.HvdsStageDb:
                    ctx = new HVDSStageContext(proxyCreationEnabled, autoDetectChangesEnabled, useConnectionPooling: useConnectionPooling);
                    break;
                case DataSourceType.Dpldb:
                    ctx = new DataProContext(proxyCreationEnabled, autoDetectChangesEnabled);
                    break;
                default:
                    // An unmatched source type returns null before any connection is touched.
                    return null;
            }
            AppRoleUtility.EnsureOpenAndActive(ctx.Database.Connection as SqlConnection);
            return ctx;
        }

        /// <summary>
        /// Moves each item's parent key into its own FK property, then clears the navigation
        /// property. Example: with navParent "Order" and parentFK "OrderId", item.OrderId is set to
        /// item.Order.OrderId and item.Order becomes null. The parent type must have a property
        /// with the same name as parentFK.
        /// </summary>
        internal static void RemoveParentAndSetFK<T>(ICollection<T> collection, string navParent, string parentFK)
        {
            var parentProp = typeof(T).GetProperty(navParent);
            var parentFKProp = typeof(T).GetProperty(parentFK);
            var parentKeyProp = parentProp.PropertyType.GetProperty(parentFK);
            foreach (var item in collection.ToList())
            {

                var parentItem = parentProp.GetValue(item);
                // When the parent is already null, the FK keeps whatever value it had.
                if (parentItem != null)
                {
                    var keyVal = parentKeyProp.GetValue(parentItem);
                    parentFKProp.SetValue(item, keyVal);
                }
                parentProp.SetValue(item, null);
            }
        }

        internal static void UpdateCollectionState<T>(DbContext ctx, ICollection<T> collection, string navParent, string parentFK) where T : ObjectBase
        {
            RemoveParentAndSetFK(collection, navParent, parentFK);
            // Iterates over a copy because matching items are removed from the collection inside
            // the loop.
            foreach (var item in collection.ToList())
            {
                if (item.IsMarkedForDeletion)
                {
                    // A new item marked for deletion never reached the database, so it is only
                    // dropped from the collection; stored items are also marked Deleted.
                    if (!item.IsNew)
                    {
                        ctx.Entry(item).State = EntityState.Deleted;
                    }
                    collection.Remove(item);
                }
                else if (item.IsNew)
                {
                    ctx.Entry(item).State = EntityState.Added;
                }
                else
                {
                    // Every remaining stored item is marked Modified, whether or not its values
                    // changed.
                    ctx.Entry(item).State = EntityState.Modified;
                }
            }
        }


        public static DateTimeOffset FetchServerTimestamp(DbContext ctx)
        {
            // Reads the database server's clock with its UTC offset rather than the local machine
            // time; the query returns a single row.
            return ctx.Database.SqlQuery<DateTimeOffset>("SELECT SYSDATETIMEOFFSET()").First();
        }
    }
}
