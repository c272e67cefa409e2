/*
 * Enumerates items fetched page by page, loading the next page on a background task while the
 * caller consumes the current one. A single AutoResetEvent hands each page from the loader to the
 * consumer. The page count from the latest result decides when loading stops. A failed fetch is
 * rethrown on the consuming thread with its original stack trace.
 */
using SelvaRa.Library.Data.Queries;
using SelvaRa.Objects.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace SelvaRa.Services.Export.Providers
{
    public abstract class PagedItemProviderBase<T> : IEnumerable<T> where T : ObjectBase
    {
        private int _pageSize;

        public PagedItemProviderBase(int pageSize)
        {
            _pageSize = pageSize;
        }

        public IEnumerator<T> GetEnumerator()
        {
            var loadHandle = new AutoResetEvent(false);

            PagedResult<T> bufferedResult = null;
            int pageIndex = 0;
            int? pageCount = null;
            ExceptionDispatchInfo loadError = null;

            // Waits for the pending load and rethrows its error if there is one. It then starts
            // the next load before returning the page it just received, so fetching overlaps
            // consumption. A null result ends the loop below.
            PagedResult<T> GetBufferedResult()
            {
                loadHandle.WaitOne();
                loadError?.Throw();
                PagedResult<T> result = bufferedResult;
                LoadNextPage();
                return result;
            }

            void LoadNextPage()
            {
                bufferedResult = null;

                // Before the first page the count is unknown, so a fetch always runs. For example,
                // with PageCount 3, pages 0, 1 and 2 are fetched, and then the handle is set with
                // a null buffer.
                if (!pageCount.HasValue || (pageIndex < pageCount.Value))
                {
                    Task.Run(() =>
                    {
                        try
                        {
                            // Only one load is in flight at a time, because the next load starts
                            // only after the consumer has taken the previous result. That is why
                            // pageIndex can advance inside the task.
                            bufferedResult = FetchPagedItems(pageIndex++, _pageSize);
                            pageCount = bufferedResult.PageCount;
                        }
                        catch (Exception ex)
                        {
                            loadError = ExceptionDispatchInfo.Capture(ex);
                        }
                        finally
                        {
                            loadHandle.Set();
                        }
                    });
                }
                else
                {
                    loadHandle.Set();
                }
            }

            LoadNextPage();

            for (PagedResult<T> results; (results = GetBufferedResult()) != null;)
            {
                foreach (var result in results.Rows)
                {
                    yield return result;
                }
            }
            loadHandle.Dispose();
        }

        public abstract PagedResult<T> FetchPagedItems(int pageIndex, int pageSize);

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
