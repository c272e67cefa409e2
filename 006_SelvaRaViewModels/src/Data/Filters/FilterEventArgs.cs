/*
 * Event data carrying a single filter that is set once at construction.
 */
using System;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class FilterEventArgs : EventArgs
    {
        public FilterEventArgs(IFilterItem filter)
        {
            Filter = filter;
        }

        public IFilterItem Filter { get; }
    }
}
