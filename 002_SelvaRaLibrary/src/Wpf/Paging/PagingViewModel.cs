using SelvaRa.Library.Wpf.Paging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Threading;
using System.Collections;
using SelvaRa.Library.Logging;

namespace SelvaRa.Library.Wpf.Paging
{
    /// <summary>
    /// Represents a view model that loads search results one page at a time.
    /// </summary>
    public class PagingViewModel<TResult> : Notifier, IPager
    {
        #region Constructors

        /// <summary>
        /// Initializes the Paging View Model.
        /// </summary>
        /// <param name="pageSize">The number of rows that should appear on a page.</param>
        /// <param name="searchFunction">The function to call to search for items.</param>
        /// <param name="loadItemFunction">The function to call to reload a single item.</param>
        public PagingViewModel(int pageSize, SearchFunctionDelegate<TResult> searchFunction, LoadItemDelegate<TResult>? loadItemFunction)
        {
            _searchFunction = searchFunction ?? throw new ArgumentNullException(nameof(searchFunction));
            _refreshItemFunction = loadItemFunction;

            MaxPageSize = pageSize;
            TotalPages = 1;
            // Set directly with no notification. _items does not exist yet, so nothing here may
            // start a reload. With TotalPages at 1, the clamp in TotalPages never fires.
            SetNotifyProperty(1, NotifyType.None, nameof(CurrentPage));
            TotalItemCount = 0;

            _items = new BulkObservableCollection<TResult>();
            // Lets bound views read _items while a reload holds _reloadLock on another thread.
            // Every change to _items must take this lock.
            BindingOperations.EnableCollectionSynchronization(_items, _reloadLock);
        }

        #endregion

        #region Events

        /// <summary>
        /// Event that is fired when the page is reloaded.
        /// </summary>
        public event EventHandler<PageReloadedEventArgs>? Reloaded;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the maximum number of items that will appear on a page.
        /// </summary>
        public int MaxPageSize
        {
            get;
        }

        /// <summary>
        /// Gets the current number of items that are being shown on the page.
        /// </summary>
        public int CurrentItemCount
        {
            get
            {
                return GetNotifyProperty<int>();
            }
            private set
            {
                SetNotifyProperty(value);
            }
        }

        /// <summary>
        /// Gets the total number of items found.
        /// </summary>
        public int TotalItemCount
        {
            get
            {
                return GetNotifyProperty<int>();
            }
            private set
            {
                SetNotifyProperty(value);
                // For example, 45 items at 20 per page gives 3 pages. With 0 items the result is
                // 0, which TotalPages raises to 1.
                TotalPages = (int)Math.Ceiling((double)value / (double)MaxPageSize);
            }
        }

        /// <summary>
        /// Gets or sets the current page.
        /// </summary>
        public int CurrentPage
        {
            get { return GetNotifyProperty<int>(); }
            set
            {
                int prevPage = CurrentPage;

                // Clamps to the range 1 to TotalPages, so 0 becomes 1.
                value = Math.Max(1, Math.Min(value, TotalPages));

                if (SetNotifyProperty(value, NotifyType.None))
                {
                    // reload the items because otherwise the paging control
                    // won't change values until after a new set of values 
                    // comes in
                    ReloadItems(prevPage);
                }
                // Always raised, so a binding that entered an out-of-range page is refreshed with
                // the clamped value.
                OnPropertyChanged(nameof(CurrentPage));
            }
        }

        /// <summary>
        /// Gets the total number of pages that are available.
        /// </summary>
        public int TotalPages
        {
            get
            {
                return GetNotifyProperty<int>();
            }

            private set
            {
                // Never below 1, even when there are no items.
                SetNotifyProperty(Math.Max(1, value), NotifyType.Force);

                // When the total shrinks below the current page, the current page moves back and
                // that page is reloaded. Inside ReloadItems this nests on the same reentrant lock
                // and runs the search a second time.
                if (CurrentPage > TotalPages)
                {
                    CurrentPage = TotalPages;
                }
            }
        }

        #region IPager Members

        /// <summary>
        /// Returns true if the page can be moved back.
        /// </summary>
        private bool CanMoveBack
        {
            get { return CurrentPage > 1; }
        }

        /// <summary>
        /// Gets an <see cref="ICommand"/> implementation that allows you to trigger an action to be performed.
        /// </summary>
        public ICommand PrevPageCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                ICommand command = GetNotifyProperty<ICommand>();

                if (command == null)
                {
                    command = new RelayCommand(
                        p => { CurrentPage--; },
                        p => { return CanMoveBack; }
                    );

                    SetNotifyProperty(command, NotifyType.None);
                }

                return command;
            }
        }

        /// <summary>
        /// Returns true if the page can be moved forward.
        /// </summary>
        private bool CanMoveNext
        {
            get { return CurrentPage < TotalPages; }
        }

        /// <summary>
        /// Gets an <see cref="ICommand"/> implementation that allows you to trigger an action to be performed.
        /// </summary>
        public ICommand NextPageCommand
        {
            get
            {
                ICommand specializedCommand = GetNotifyProperty<ICommand>();

                if (specializedCommand == null)
                {
                    specializedCommand = new RelayCommand(
                        p => { CurrentPage++; },
                        p => { return CanMoveNext; }
                    );

                    SetNotifyProperty(specializedCommand, NotifyType.None);
                }

                return specializedCommand;
            }
        }

        #endregion

        #region IItemsControlDataContext<TResult> Members

        /// <summary>
        /// Gets the result of performing the search functions.
        /// </summary>
        public IEnumerable<TResult> Items
        {
            get { return _items; }
        }

        #endregion

        #endregion

        #region Methods

        #region IItemsControlDataContext<TResult> Members

        /// <summary>
        /// Clears all items being shown on the control.
        /// </summary>
        public void ClearItems()
        {
            lock (_reloadLock)
            {
                // reset the counters
                // Moves to page 1 without a reload, so shrinking TotalPages below cannot refill the items.
                SetNotifyProperty(1, NotifyType.None, nameof(CurrentPage));
                _items.Clear();
                TotalItemCount = 0;
                // Clamped to 1 by the CurrentPage setter.
                CurrentPage = 0;
                OnPropertyChanged(nameof(Items));
                CurrentItemCount = 0;
            }
        }

        /// <summary>
        /// Reloads the paging control items.
        /// </summary>
        public void ReloadItems()
        {
            ReloadItems(CurrentPage);
        }

        /// <summary>
        /// Reloads the paging control items.
        /// </summary>
        /// <param name="prevPage">The previous selected page before a change was made.</param>
        private void ReloadItems(int prevPage)
        {
            lock (_reloadLock)
            {
                // NOTE:
                // this function provides the search function with the page number based on index
                // so for page 1, a 0 should be provided to the search

                var pageIndex = CurrentPage - 1;
                var newItems = _searchFunction(pageIndex, MaxPageSize, out int totalItemCount);
                // A null result is logged and treated as an empty page.
                if (newItems == null)
                {
                    Log.Error("Search function returned null.");
                }

                // clear out the other items and add the new ones
                _items.Clear();
                // AddRange raises a single Reset instead of one event per item.
                _items.AddRange(newItems ?? new List<TResult>());
                CurrentItemCount = _items.Count;

                // update the total
                TotalItemCount = totalItemCount;
            }
            // Raised after the lock is released, so subscribers never run while holding
            // _reloadLock.
            OnPropertyChanged(nameof(Items));

            // signal that the page was reloaded
            Reloaded?.Invoke(this, new PageReloadedEventArgs(prevPage, CurrentPage));
        }

        /// <summary>
        /// Refreshes one item in place. The refresh function runs outside the lock. A null result,
        /// or no refresh function at all, removes the item from the page. In that case
        /// CurrentItemCount drops but TotalItemCount is left as it is. Returns the replacement when
        /// one was applied, otherwise the item passed in.
        /// </summary>
        public TResult? ReloadItem(TResult? item)
        {
            if (item == null)
            {
                return item;
            }

            var result = _refreshItemFunction != null ? _refreshItemFunction(item) : default;
            lock (_reloadLock)
            {
                // Items is the ObservableCollection, so this test always matches.
                if (Items is IList<TResult> itemsList)
                {
                    var index = itemsList.IndexOf(item);
                    if (index >= 0)
                    {
                        if (result != null)
                        {
                            itemsList[index] = result;
                            item = result;
                        }
                        else
                        {
                            itemsList.RemoveAt(index);
                            CurrentItemCount = itemsList.Count;
                        }
                    }
                }
            }
            return item;
        }
        #endregion

        #endregion

        private readonly object _reloadLock = new object();
        private readonly SearchFunctionDelegate<TResult> _searchFunction;
        private readonly LoadItemDelegate<TResult>? _refreshItemFunction;
        private readonly BulkObservableCollection<TResult> _items;

        /// <summary>
        /// Represents an observable collection that performs optimized additions, inserts, and removals.
        /// </summary>
        private class BulkObservableCollection<U> : ObservableCollection<U>
        {
            private bool _suppressNotification = false;

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                if (!_suppressNotification)
                {
                    base.OnCollectionChanged(e);
                }
            }

            public void AddRange(IEnumerable<U> list)
            {
                if (list == null)
                {
                    throw new ArgumentNullException("list");
                }

                // Individual Add events are suppressed, and the single Reset at the end makes
                // views rebuild once.
                _suppressNotification = true;

                foreach (U i in list)
                {
                    Add(i);
                }

                _suppressNotification = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

    }
}
