using SelvaRa.Library.Data.Queries;
using SelvaRa.Objects.Search;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using SelvaRa.Library.Logging;
using SelvaRa.Services.Search;

namespace SelvaRa.Services.Database
{
    public static class Extensions
    {
        #region Paging

        /// <summary>
        /// Return a page of a query using a strongly typed pager. 
        /// </summary>
        /// <typeparam name="T">The type that the query is IQueryable on.</typeparam>
        /// <param name="query">The query to page.</param>
        /// <param name="pageIndex">Zero (0) based index of the page to return.</param>
        /// <param name="pageSize">The size of page to return, set to 0 to return everything in one "page".</param>
        /// <param name="sortItems">Sort items to sort by, at least one item is required.</param>
        /// <returns></returns>
        public static PagedResult<T> FetchPagedResult<T>(this IQueryable<T> query, int pageIndex, int pageSize,
            IEnumerable<SortItem> sortItems) where T : class
        {
            // Skip and Take over an unordered query give no stable page order, so at least one
            // sort item is required before paging.
            if (sortItems == null || !sortItems.Any())
            {
                throw new ArgumentException("Paging requires at least one sorted field, " +
                                            "but the sort list was empty.", nameof(sortItems));
            }

            query = query.AsSortQuery(sortItems);

            return query.FetchPagedResult(pageIndex, pageSize);
        }

        /// <summary>
        /// Return PagedInfo based on the supplied query, page size, and sort items.  
        /// </summary>
        /// <typeparam name="T">The type that the query is IQueryable on.</typeparam>
        /// <param name="query">The query.</param>
        /// <param name="pageIndex">Zero (0) based index of the page to return.</param>
        /// <param name="pageSize">The size of page to return, set to 0 to return everything in one "page".</param>
        /// <param name="sortItems">Sort items to sort by, at least one item is required.</param>
        /// <returns></returns>
        public static PagedInfo<T> FetchPagedInfo<T>(this IQueryable<T> query, int pageIndex, int pageSize,
            IEnumerable<SortItem> sortItems) where T : class
        {
            // The same sort rule is enforced here for consistency with the paged result, even
            // though only counts are computed.
            if (sortItems == null || !sortItems.Any())
            {
                throw new ArgumentException("Paging requires at least one sorted field, " +
                                            "but the sort list was empty.", nameof(sortItems));
            }

            query = query.AsSortQuery(sortItems);

            return query.FetchPagedInfo(pageSize);
        }

        /// <summary>
        /// Return a page of a query using a strongly typed pager.
        /// </summary>
        /// <typeparam name="T">The type that the query is IQueryable on.</typeparam>
        /// <param name="query">The query to page.</param>
        /// <param name="pageIndex">Zero (0) based index of the page to return.</param>
        /// <param name="pageSize">The size of page to return, set to 0 to return everything in one "page".</param>
        /// <returns></returns>
        public static PagedResult<T> FetchPagedResult<T>(this IQueryable<T> query, int pageIndex, int pageSize)
            where T : class
        {
            // Count runs a separate query before the page fetch, so rows changed between the two
            // calls can make the total and the page disagree.
            var total = query.Count();
            // A page size of zero or less leaves one page holding every row.
            var totalPages = 1;
            if (pageSize > 0)
            {
                // Dividing as decimals keeps the fraction so the ceiling rounds a partial last
                // page up, for example 25 rows at page size 10 gives 2.5 and so 3 pages.
                var invTotalPages = (decimal)total / (decimal)pageSize;
                totalPages = (int)Math.Ceiling(invTotalPages);
            }
            // An index past the end is clamped to the last page, so asking for page 7 of 3 returns
            // page index 2; the clamped index is what the result reports.
            if (pageIndex >= totalPages && totalPages > 0)
            {
                pageIndex = totalPages - 1;
            }
            var skip = pageSize * pageIndex;
            var take = pageSize;
            // Only a positive page size applies Skip and Take; otherwise the whole query is
            // materialised.
            var pageData = pageSize > 0 ? query.Skip(skip).Take(take).ToList() : query.ToList();
            var result = new PagedResult<T>(pageData, total, totalPages, pageSize, pageIndex);
            return result;
        }

        /// <summary>
        /// Return PagedInfo based on the supplied query and page size.
        /// </summary>
        /// <typeparam name="T">The type that the query is IQueryable on.</typeparam>
        /// <param name="query">The query.</param>
        /// <param name="pageSize">The size of page to return, set to 0 to return everything in one "page".</param>
        /// <returns></returns>
        public static PagedInfo<T> FetchPagedInfo<T>(this IQueryable<T> query, int pageSize) where T : class
        {
            // Like the paged fetch but without loading rows; empty input gives zero pages when the
            // page size is positive.
            var total = query.Count();
            var totalPages = 1;
            if (pageSize > 0)
            {
                var invTotalPages = (decimal)total / (decimal)pageSize;
                totalPages = (int)Math.Ceiling(invTotalPages);
            }

            var result = new PagedInfo<T>(total, totalPages, pageSize);
            return result;
        }

        #endregion Paging

        public static IQueryable<T> AsSearchQuery<T>(this IQueryable<T> query, IEnumerable<SearchFilter> filters,
            List<string> navProps = null) where T : class
        {
            if (navProps != null)
            {
                // Each navigation path is added as an Include on the running query, in list order.
                query = navProps.Aggregate(query, (current, objectItem) => current.Include(objectItem));
            }

            if (filters != null)
            {
                foreach (var filter in filters)
                {
                    query = SearchUtils.ApplyFilter(query, filter);
                }
            }

            // Results are untracked, so entities returned from a search cannot be saved through
            // this context without being attached.
            return query.AsNoTracking();
        }

        // Add order by commands to the query based on supplied sort item.
        public static IQueryable<T> AsSortQuery<T>(this IQueryable<T> query, IEnumerable<SortItem> sortItems) where T : class
        {
            if (sortItems != null)
            {
                var i = 0;

                foreach (var sortItem in sortItems)
                {
                    // Only the first sort item is passed true, so it starts the ordering and later
                    // items refine it; reordering the list changes the sort priority.
                    query = SearchUtils.ApplySorting(query, sortItem, (i++ == 0));
                }
            }

            return query;
        }
    }
}
