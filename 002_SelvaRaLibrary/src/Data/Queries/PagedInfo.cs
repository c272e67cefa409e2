/*
 * Holds the row count, page count and page size of a paged query, without rows.
 */
namespace SelvaRa.Library.Data.Queries
{
	public class PagedInfo<T>
	{
		public PagedInfo(int totalRowCount, int pageCount, int pageSize)
		{
			TotalRowCount = totalRowCount;
			PageCount = pageCount;
			PageSize = pageSize;
		}

		public int TotalRowCount { get; }
		public int PageCount { get; }
		public int PageSize { get; }
	}
}
