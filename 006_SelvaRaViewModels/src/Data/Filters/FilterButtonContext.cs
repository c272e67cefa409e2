/*
 * Holds one applied filter together with the edit and remove commands supplied by its owning list,
 * plus observable flags saying whether each action is currently allowed for this filter.
 */
using SelvaRa.Library;
using System.Windows.Input;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class FilterButtonContext : Notifier
    {
        /// <summary>
        /// The filter is fixed for the life of the context, so replacing a filter means building a
        /// new context.
        /// </summary>
        public IFilterItem Filter { get; }
        
        public virtual bool CanEdit
        {
            get
            {
                return GetNotifyProperty<bool>();
            }
            set
            {
                SetNotifyProperty<bool>(value);
            }
        }
        public virtual bool CanRemove
        {
            get
            {
                return GetNotifyProperty<bool>();
            }
            set
            {
                SetNotifyProperty<bool>(value);
            }
        }

        public ICommand EditFilterCommand { get; }

        public ICommand RemoveFilterCommand { get; }

        public FilterButtonContext(IFilterItem filter, ICommand editCommand, ICommand removeCommand)
        {
            Filter = filter;
            EditFilterCommand = editCommand;
            RemoveFilterCommand = removeCommand;
            // Both actions start allowed; an object initializer can switch them off right after
            // construction.
            CanEdit = true;
            CanRemove = true;
        }
    }
}
