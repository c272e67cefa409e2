using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using SelvaRa.Library;
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Search;
using OrderByType = SelvaRa.Objects.Data.Search.Constants.OrderByType;

namespace SelvaRa.ViewModels.Data
{
    /// <summary>
    /// View model for wrapping sorting operations public to the UI
    /// </summary>
    public class SortingViewModel : Notifier
    {
        /// <summary>
        /// Raised when the sorting order is changed
        /// </summary>
        public event EventHandler SortOrderChanged;
        private bool _allowMultiSelect;

        /// <summary>
        /// Constructor, takes in an list of items to be sorted and passes them through to the sorted collection to allow multi-threading only using the thread collections are native too
        /// </summary>
        /// <param name="itemSource">The list of items this view model manages the sorting for</param>
        public SortingViewModel(IEnumerable itemSource, bool allowMultiColumnSort = false)
        {
            SortItemMapping = new Dictionary<string, SortItem>();
            _allowMultiSelect = allowMultiColumnSort;
            SortedItems = new PassThroughCollectionView((IList)itemSource);
        }

        /// <summary>
        /// Command to be executed by the UI to toggle the sorting applied to a property
        /// </summary>
        public ICommand SortCommand
        {
            get
            {
                return GetNotifyProperty<ICommand>(()=>
                {
                    return new RelayCommand<string>(propertyName =>
                    {
                        // SortDescription is a struct, so when no description matches, current is
                        // the default value whose PropertyName is null; the check below relies on
                        // that.
                        SortDescription current = SortDescriptions.FirstOrDefault(desciption => desciption.PropertyName == propertyName);
                        // Without multi-column sorting or without Alt held, a click replaces every
                        // existing sort; with both, only this column's entry is taken out and
                        // re-added at the end.
                        if (!_allowMultiSelect || !Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
                        {
                            this.SortDescriptions.ClearAll();
                        }
                        else
                        {
                            SortDescriptions.Remove(current);
                        }
                        

                        // Each click cycles a column: unsorted goes to ascending, ascending goes
                        // to descending, and descending falls back to the default sort if one is
                        // set.
                        if (string.IsNullOrWhiteSpace(current.PropertyName))
                        {
                            current = new SortDescription(propertyName, ListSortDirection.Ascending);
                            SortDescriptions.Add(current);
                        }
                        else if (current.Direction == ListSortDirection.Ascending)
                        {
                            current = new SortDescription(propertyName, ListSortDirection.Descending);
                            SortDescriptions.Add(current);
                        }
                        else if (this.DefaultSort != null)
                        {
                            // If the user just cycled the default sort's own column off
                            // descending, the fallback is flipped to ascending so the click
                            // visibly changes the order instead of restoring the same descending
                            // sort.
                            bool skipNamed = propertyName == GetPropertyName(this.DefaultSort?.PropertyType);
                            OrderByType? direction = this.DefaultSort.OrderBy;
                            if(skipNamed && this.DefaultSort.OrderBy == OrderByType.Descending)
                            {
                                direction = OrderByType.Ascending;
                            }
                            // When DefaultSort is null nothing is re-added, so a third click on a
                            // column leaves the list unsorted.
                            this.AddSortOrder(this.DefaultSort.PropertyType, direction.Value);
                        }

                        SortOrderChanged?.Invoke(this, EventArgs.Empty);
                    });
                });
            }
        }

        /// <summary>
        /// The cast holds because PassThroughCollectionView always creates a
        /// NoUiClearSortDescriptionCollection as its SortDescriptions.
        /// </summary>
        private NoUiClearSortDescriptionCollection SortDescriptions => (NoUiClearSortDescriptionCollection)SortedItems.SortDescriptions; 

        /// <summary>
        /// Returns the sort capable collection created upon construction
        /// </summary>
        public ICollectionView SortedItems { get; }

        /// <summary>
        /// Outputs the list of SortItems matching the current sort descriptions applied to this collection
        /// </summary>
        /// <returns>A list of enums that can be used to sort the backing collection outside of the view</returns>
        public List<SortItem> GetActiveSort()
        {
            List<SortItem> output = new List<SortItem>();
            // Descriptions whose property name has no mapping are skipped, so the result can hold
            // fewer items than SortDescriptions, down to an empty list.
            foreach (SortDescription sort in SortDescriptions)
            {
                if (SortItemMapping.TryGetValue(sort.PropertyName, out SortItem mappedSortItem))
                {
                    OrderByType order = sort.Direction == ListSortDirection.Ascending ? OrderByType.Ascending : OrderByType.Descending;
                    output.Add(new SortItem(mappedSortItem, order));
                }
            }
            return output;
        }

        /// <summary>
        /// Holds the mapping information for sorting items between strings and enums
        /// </summary>
        private Dictionary<string, SortItem> SortItemMapping { get; }

        /// <summary>
        /// Adds a single sortable field that can be selected by the user for sorting
        /// </summary>
        /// <param name="propertyName">The name of the property as backed by the view model to populate into the combo box as an option for users to select</param>
        /// <param name="propertyType">The enum representing the property so it can be used by outside mechanisms</param>
        public void AddSortOption(string propertyName, Enum propertyType)
        {
            // A null enum removes the mapping for that property name instead of storing it.
            if (propertyType == null)
            {
                SortItemMapping.Remove(propertyName);
            }
            else
            {
                SortItemMapping[propertyName] = new SortItem(propertyType, OrderByType.Ascending);
            }
        }

        /// <summary>
        /// Adds a single sortable field that can be selected by the user for sorting
        /// </summary>
        /// <param name="propertyName">The name of the property as backed by the view model to populate into the combo box as an option for users to select</param>
        /// <param name="propertyType">The enum representing the property so it can be used by outside mechanisms</param>
        /// <param name="customEnumOrder">A lambda statement specifying how the enums should be sorted.  This mechanism requires the enum/lambdas to be known at compile time.  External code will need to build an IOrderedQueryable to sort enums in situations like this</param>
        public void AddSortOption(string propertyName, Enum propertyType, System.Linq.Expressions.Expression customEnumOrder)
        {
            if (propertyType == null)
            {
                SortItemMapping.Remove(propertyName);
            }
            else
            {
                SortItemMapping[propertyName] = new SortItem(propertyType, customEnumOrder, OrderByType.Ascending);
            }
        }

        /// <summary>
        /// Adds the specified sort option to the mapping table for the view model
        /// </summary>
        /// <param name="propertyName">The name of the backing property this sort should stick to</param>
        /// <param name="sort">The sort information itself</param>
        public void AddSortOption(string propertyName, SortItem sort)
        {
            if (sort == null)
            {
                SortItemMapping.Remove(propertyName);
            }
            else
            {
                SortItemMapping[propertyName] = sort;
            }
        }

        /// <summary>
        /// Defined to hold reference to the default sort optoins so the UI can unsort after sorting has been applied
        /// </summary>
        public SortItem DefaultSort
        {
            get
            {
                return GetNotifyProperty<SortItem>();
            }
            set
            {
                // Assigning a new default resets all active sorting to just that default;
                // assigning the same value again changes nothing.
                if(SetNotifyProperty<SortItem>(value))
                {
                    SortDescriptions.ClearAll();
                    if(value != null)
                    {
                        AddSortOrder(value.PropertyType, value.OrderBy);
                    }
                }
            }

        }

        /// <summary>
        /// Executes the command to end sorting functionality for the backing view model
        /// </summary>
        public void ClearSorting()
        {
            SortDescriptions.ClearAll();
        }

        /// <summary>
        /// Begins a sorting session for the current view model and applies an additional sort to the order in which it is applied in the UI
        /// </summary>
        /// <param name="propertyType"></param>
        /// <param name="order"></param>
        public void AddSortOrder(Enum propertyType, OrderByType order)
        {
            // Enums with no registered mapping give a null name and are ignored, so AddSortOption
            // must be called before the enum can be sorted on.
            string propertyName = GetPropertyName(propertyType);
            if(!string.IsNullOrWhiteSpace(propertyName))
            {
                ListSortDirection direction = order == OrderByType.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                SortDescriptions.Add(new SortDescription(propertyName, direction));
            }
        }

        /// <summary>
        /// Raises the sort order changed event
        /// </summary>
        public void Refresh()
        {
            SortOrderChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Translates enum values into strings as used by the UI and backing collections
        /// </summary>
        /// <param name="propertyType">The enum representing the property whose name now needs to be passed out of the abstract context of enumeration</param>
        /// <returns></returns>
        private string GetPropertyName(Enum propertyType)
        {
            if(propertyType != null)
            {
                // When several names map to the same enum, the first one found wins; with no
                // match, Key of the default pair is null.
                return SortItemMapping.FirstOrDefault(p => object.Equals(p.Value.PropertyType, propertyType)).Key;
            }
            return null;
        }

        /// <summary>
        /// Collection view that never sorts or filters itself: it enumerates the source list as is,
        /// and the sort descriptions are only read by outside code through GetActiveSort.
        /// </summary>
        private class PassThroughCollectionView : CollectionView
        {
            private IList _sourceCollection;
            private IList _localCopy;
            private readonly object _syncRoot;

            public PassThroughCollectionView(IList collection) : base(collection)
            {
                _sourceCollection = collection;
                SortDescriptions = new NoUiClearSortDescriptionCollection();
                // SyncRoot is not reachable from a subclass without reflection; it is needed for
                // the lock that keeps the source copy consistent with pending changes.
                PropertyInfo syncRoot = typeof(CollectionView).GetProperty("SyncRoot", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

                _syncRoot = syncRoot.GetValue(this);
            }

            public override SortDescriptionCollection SortDescriptions { get; }

            public override bool CanSort => true;

            protected override void RefreshOverride()
            {
                object oldCurrentItem = CurrentItem;
                int oldCurrentPosition = IsEmpty ? -1 : CurrentPosition;
                bool isCurrentAfterLast = IsCurrentAfterLast;
                bool isCurrentBeforeFirst = IsCurrentBeforeFirst;
                // Without cross-thread access the view enumerates the live source list directly.
                _localCopy = _sourceCollection;

                if (AllowsCrossThreadChanges)
                {
                    BindingOperations.AccessCollection(SourceCollection, () =>
                    {                       
                        lock (_syncRoot)
                        {
                            ClearPendingChanges();
                            // With cross-thread changes allowed, a snapshot is taken under the
                            // lock so enumeration on the UI thread is not broken by writes from
                            // other threads.
                            _localCopy = new ArrayList(_sourceCollection);
                        }
                    }, false);
                }
                int count = _localCopy.Count;
                OnCurrentChanging();
                if (isCurrentBeforeFirst || IsEmpty)
                {
                    SetCurrent(null, -1);
                }
                else if (isCurrentAfterLast)
                {
                    SetCurrent(null, count);
                }
                else
                {
                    // The current item is kept by reference if it is still present; otherwise
                    // currency moves to the first item, or to -1 when the list is empty or starts
                    // with the new-item placeholder.
                    int newPosition = _localCopy.IndexOf(oldCurrentItem);
                    if (newPosition < 0)
                    {
                        newPosition = 0;
                        object firstItem;
                        if (newPosition < count && (firstItem = _localCopy[newPosition]) != NewItemPlaceholder)
                        {
                            SetCurrent(firstItem, newPosition);
                        }
                        else
                        {
                            SetCurrent(null, -1);
                        }
                    }
                    else
                    {
                        SetCurrent(oldCurrentItem, newPosition);
                    }
                }
                // A Reset is raised because the whole content may have changed; property
                // notifications follow only for currency values that actually differ.
                OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
                OnCurrentChanged();
                if (IsCurrentAfterLast != isCurrentAfterLast)
                {
                    OnPropertyChanged("IsCurrentAfterLast");
                }
                if (IsCurrentBeforeFirst != isCurrentBeforeFirst)
                {
                    OnPropertyChanged("IsCurrentBeforeFirst");
                }
                if (oldCurrentPosition != CurrentPosition)
                {
                    OnPropertyChanged("CurrentPosition");
                }
                if (oldCurrentItem != CurrentItem)
                {
                    OnPropertyChanged("CurrentItem");
                }
            }

            protected override IEnumerator GetEnumerator()
            {
                return (this._localCopy ?? SourceCollection).GetEnumerator();
            }

            private void OnPropertyChanged(string propertyName)
            {
                base.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Overriding ClearItems as a no-op stops UI code from wiping the sort descriptions through
        /// Clear; only ClearAll empties the collection.
        /// </summary>
        internal class NoUiClearSortDescriptionCollection : SortDescriptionCollection
        {
            public void ClearAll()
            {
                base.ClearItems();
            }

            protected override void ClearItems()
            { }
        }
    }
}
