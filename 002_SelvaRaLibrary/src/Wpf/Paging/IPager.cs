using System.Windows.Input;

namespace SelvaRa.Library.Wpf.Paging
{
    /// <summary>
    /// A class that allows for the paging of a result set. The idea is to keep the user interface
    /// specification separate from the pager's logic, while bringing them together from the view(s).
    /// </summary>
    public interface IPager
    {
        /// <summary>
        /// The current page size. This should be bound to from the view(s).
        /// </summary>
        int MaxPageSize { get; }

        /// <summary>
        /// The number of items being displayed on the current page. This should be bindable from the view(s).
        /// </summary>
        int CurrentItemCount { get; }

        /// <summary>
        /// The total number of items across all pages. This should be bindable from the view(s).
        /// </summary>
        int TotalItemCount { get; }

        /// <summary>
        /// The current page number.
        /// </summary>
        int CurrentPage { get; }

        /// <summary>
        /// The total number of pages.
        /// </summary>
        int TotalPages { get; }

        /// <summary>
        /// A command that should be bound to your view(s).
        /// </summary>
        ICommand PrevPageCommand { get; }

        /// <summary>
        /// A command that should be bound to your view(s).
        /// </summary>
        ICommand NextPageCommand { get; }
    }
}
