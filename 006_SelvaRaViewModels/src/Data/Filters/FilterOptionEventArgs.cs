/*
 * Event data carrying a single filter option that is set once at construction.
 */
using System;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class FilterOptionEventArgs : EventArgs
    {
        public FilterOptionEventArgs(FilterOption option)
        {
            Option = option;
        }

        public FilterOption Option { get; }
    }
}
