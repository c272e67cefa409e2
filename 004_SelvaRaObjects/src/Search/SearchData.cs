/*
 * Carries one paged search request: the page index and size, the filters to apply, the sort items
 * and a NavProps list of strings.
 */
namespace SelvaRa.Objects.Search
{
    using System.Collections.Generic;

    public class SearchData
    {
        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        public IEnumerable<SearchFilter> Filters { get; set; }

        public IEnumerable<SortItem> SortItems { get; set; }

        public List<string> NavProps { get; set; }

        public SearchData()
        {
        }

        /// <summary>
        /// Filters, sort items and NavProps default to null rather than empty collections, so
        /// readers must check for null before enumerating them.
        /// </summary>
        public SearchData(int pageIndex, int pageSize, IEnumerable<SearchFilter> filters = null, IEnumerable<SortItem> sortItems = null, List<string> navProps = null)
        {
            PageIndex = pageIndex;
            PageSize = pageSize;
            Filters = filters;
            SortItems = sortItems;
            NavProps = navProps;
        }
    }
}
