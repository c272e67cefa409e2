/*
 * Carries one page of query rows together with the paging counts and the index of that page.
 */
using System.Collections.Generic;

namespace SelvaRa.Library.Data.Queries
{
	public class PagedResult<T>
	{
		public PagedResult(List<T> rows, int totalRowCount, int pageCount, int pageSize, int pageIndex)
		{
			// A null list becomes empty, so Rows is never null.
			Rows = rows ?? new List<T>();
			TotalRowCount = totalRowCount;
			PageCount = pageCount;
			PageSize = pageSize;
			PageIndex = pageIndex;
		}

		public List<T> Rows { get; }
		public int TotalRowCount { get; }
		public int PageCount { get; }
		public int PageSize { get; }
		public int PageIndex { get; }
	}
}
