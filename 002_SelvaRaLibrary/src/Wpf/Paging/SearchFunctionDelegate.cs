#region Using Directives

using System.Collections.Generic;

#endregion

namespace SelvaRa.Library.Wpf.Paging
{
    /// <summary>
    /// Function to pull a "page" of items. If requested page results in empty collection, results
    /// from previous page shall be returned and Pager modified to reflect change.
    /// </summary>
    /// <param name="pageIndex"></param>
    /// <param name="pageSize"></param>
    /// <param name="totalNumElements"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public delegate IEnumerable<T> SearchFunctionDelegate<T>(int pageIndex, int pageSize, out int totalNumElements);
}
