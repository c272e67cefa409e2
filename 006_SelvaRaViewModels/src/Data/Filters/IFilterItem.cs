/*
 * Describes one editable search filter: a title and details, a comparison chosen from offered
 * options, up to two values of a declared value type, validation errors through
 * INotifyDataErrorInfo, and conversion into a SearchFilter.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Search;
using System.Collections.Generic;
using System.ComponentModel;

namespace SelvaRa.ViewModels.Data.Filters
{
    public interface IFilterItem : INotifyDataErrorInfo
    {
        string Title { get; }
        string Details { get; }
        SearchFilterProperties Properties { get; }
        SearchComparisonType Comparison { get; set; }
        FilterValueType ValueType { get; }
        object Value1 { get; }
        object Value2 { get; }
        string BooleanLabel { get; }
        bool AllowEmptyValues { get; }
        List<SelectableItem<SearchComparisonType>> AvailableComparisons { get; }

        IFilterItem Copy();
        SearchFilter CreateFilter();
    }
}
