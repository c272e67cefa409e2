/*
 * Adapts a delegate to the paged enumeration in PagedItemProviderBase, so a caller passes the page
 * query as a function of page index and page size instead of writing a subclass.
 */
using SelvaRa.Library.Data.Queries;
using SelvaRa.Objects.Data;
using System;

namespace SelvaRa.Services.Export.Providers
{
    public class PagedItemProvider<T> : PagedItemProviderBase<T> where T : ObjectBase
    {
        private Func<int, int, PagedResult<T>> _fetchPagedItems;

        public PagedItemProvider(int pageSize, Func<int, int, PagedResult<T>> fetchPagedItems) : base(pageSize)
        {
            // A null delegate is rejected here, so FetchPagedItems never needs to check for it.
            _fetchPagedItems = fetchPagedItems ?? throw new ArgumentNullException(nameof(fetchPagedItems));
        }

        public override PagedResult<T> FetchPagedItems(int pageIndex, int pageSize)
        {
            return _fetchPagedItems(pageIndex, pageSize);
        }
    }
}
