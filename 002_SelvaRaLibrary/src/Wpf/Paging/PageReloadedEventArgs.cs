using System;

namespace SelvaRa.Library.Wpf.Paging
{
    /// <summary>
    /// Represents a page reloaded event.
    /// </summary>
    public class PageReloadedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the Page Reloaded Event Arguments.
        /// </summary>
        /// <param name="previousPage">The previous page that was selected.</param>
        /// <param name="currentPage">The new page that was selected.</param>
        public PageReloadedEventArgs(int previousPage, int currentPage)
        {
            // Both are one-based. They are equal when the same page is reloaded through
            // ReloadItems().
            PreviousPage = previousPage;
            CurrentPage = currentPage;
        }

        /// <summary>
        /// Gets the previous page that was selected.
        /// </summary>
        public int PreviousPage { get; }

        /// <summary>
        /// Gets the new page that was selected.
        /// </summary>
        public int CurrentPage { get; }
    }
}
