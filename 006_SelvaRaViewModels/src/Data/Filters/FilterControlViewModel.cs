/*
 * Keeps the ordered list of filters the user has applied and exposes it read-only to the view,
 * while every change goes through the private collection. Adding and editing both open a filter
 * dialog through the view-model event bus and act only when it returns true; an edit swaps in a
 * new button at the same index. Adds, edits, removals and refreshes made through the commands
 * raise FiltersChanged, but the public Add, Remove, Replace and Clear methods do not.
 * GetSearchFilters turns the current list into search filters in display order.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using SelvaRa.Library;
using SelvaRa.ViewModels.Events;
using SelvaRa.Objects.Search;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class FilterControlViewModel : Notifier
    {
        public event EventHandler FiltersChanged;
        

        private ObservableCollection<FilterButtonContext> _filters;
        public FilterControlViewModel(IEnumerable<FilterOption> options)
        {
            _filters = new ObservableCollection<FilterButtonContext>();

            // The read-only wrapper reflects later changes to _filters, so the view sees additions
            // and removals without a second list.
            Filters = new ReadOnlyObservableCollection<FilterButtonContext>(_filters);
            Options = options;
        }

        public IEnumerable<FilterOption> Options
        {
            get
            {
                return GetNotifyProperty<IEnumerable<FilterOption>>();
            }
            set
            {
                SetNotifyProperty<IEnumerable<FilterOption>>(value);
            }
        }

        public ReadOnlyObservableCollection<FilterButtonContext> Filters { get; }

        /// <summary>
        /// Every button gets the same edit and remove command instances. Both flags default to
        /// true, so a filter that must stay through ClearFilters needs isRemovable set to false.
        /// </summary>
        public void AddFilter(IFilterItem filter, bool isRemovable = true, bool isEditable = true)
        {
            _filters.Add(new FilterButtonContext(filter, EditFilterCommand, RemoveFilterCommand)
            {
                CanEdit = isEditable,
                CanRemove = isRemovable
            });
          
        }

        public void RemoveFilter(IFilterItem filter)
        {
            // Matches by reference and takes the first hit. A filter that was never added, or one
            // marked not removable, is left in place without any error.
            var filterButton = _filters.FirstOrDefault(p => p.Filter == filter);
            if(filterButton != null && filterButton.CanRemove)
            {
                _filters.Remove(filterButton);
            }
        }

        public void ReplaceFilter(IFilterItem oldFilter, IFilterItem newFilter)
        {
            var filterButton = _filters.FirstOrDefault(p => p.Filter == oldFilter);
            if(filterButton != null)
            {
                FilterButtonContext newButton = new FilterButtonContext(newFilter, EditFilterCommand, RemoveFilterCommand)
                {
                    CanEdit = filterButton.CanEdit,
                    CanRemove = filterButton.CanRemove
                };
                
                // Removing and inserting at the old index keeps the filter's position. For
                // example, replacing the second of three filters leaves the new one second, with
                // the old CanEdit and CanRemove copied over.
                int insertIndex = _filters.IndexOf(filterButton);
                _filters.RemoveAt(insertIndex);
                _filters.Insert(insertIndex, newButton);
            }
        }

        public void ClearFilters()
        {
            // Iterates over a snapshot because RemoveFilter changes _filters during the loop.
            // Filters with CanRemove set to false remain after the call.
            foreach (var filter in _filters.ToList())
            {
                RemoveFilter(filter.Filter);
            }
        }

        public List<SearchFilter> GetSearchFilters()
        {
            // Each filter builds its own SearchFilter, and the result follows the on-screen order.
            return _filters.Cast<FilterButtonContext>().Select(p => p.Filter.CreateFilter()).ToList();
        }
        
        public ICommand AddFilterCommand
        {
            get
            {
                return GetNotifyProperty<ICommand>(() =>
                {
                    return new RelayCommand<FilterOption>(p =>
                    {
                        // The dialog starts from the option's template. On success args.Filter
                        // holds the filter to add, which gets the default editable and removable
                        // flags.
                        FilterDialogEventArgs args = new FilterDialogEventArgs(p.FilterTemplate);
                        if (ViewModelEventBus.ShowFilterDialog(this, args) == true)
                        {
                            this.AddFilter(args.Filter);
                            FiltersChanged.Invoke(this, EventArgs.Empty);
                        }
                    });
                });
            }
        }

        private ICommand RemoveFilterCommand
        {
            get
            {
                return GetNotifyProperty<ICommand>(()=>
                {
                    return new RelayCommand<FilterButtonContext>(p => 
                    {
                        _filters.Remove(p);
                        FiltersChanged.Invoke(this, EventArgs.Empty);
                    },
                    p => p?.CanRemove == true);
                });
                
            }
        }

        private ICommand EditFilterCommand
        {
            get
            {
                return GetNotifyProperty<ICommand>(()=> 
                {
                    return new RelayCommand<FilterButtonContext>(p => 
                    {
                        // The dialog receives the current filter. When it returns true,
                        // ReplaceFilter swaps in whatever args.Filter holds afterward.
                        FilterDialogEventArgs args = new FilterDialogEventArgs(p.Filter);
                        if (ViewModelEventBus.ShowFilterDialog(this, args) == true)
                        {
                            this.ReplaceFilter(p.Filter, args.Filter);
                            FiltersChanged.Invoke(this, EventArgs.Empty);
                        }
                    }, p => p?.CanEdit == true);
                });                
            }
        }
        
        public ICommand RefreshCommand
        {
            get
            {
                return GetNotifyProperty<ICommand>(()=> 
                {
                    return new RelayCommand(p =>
                    {
                        FiltersChanged.Invoke(this, EventArgs.Empty);
                    });
                });
            }
        }

        public List<string> GetFilterDescriptions()
        {
            // Joins title and details with a single space, so a title "Status" with details "Open"
            // gives "Status Open".
            return this.Filters.Select(p => p.Filter.Title + " " + p.Filter.Details).ToList();
        }
    }
}
