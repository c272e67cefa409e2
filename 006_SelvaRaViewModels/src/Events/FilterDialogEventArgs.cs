/*
 * Carries the filter to edit; the setter lets a handler replace it with another filter.
 */
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data.Filters;

namespace SelvaRa.ViewModels.Events
{
    public class FilterDialogEventArgs : DialogEventArgs
    {
        public FilterDialogEventArgs(IFilterItem filter) : base(true)
        {
            Filter = filter;
        }

        public IFilterItem Filter { get; set; }
    }
}
