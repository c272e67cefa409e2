/*
 * Filter item whose values come from an option list, with paths naming value and display members.
 */
using System.ComponentModel;

namespace SelvaRa.ViewModels.Data.Filters
{
    public interface ICollectionFilterItem : IFilterItem, INotifyDataErrorInfo
    {
        FilterOptionList AvailableValues { get; }
        string ValuePath { get; }
        string DisplayPath { get; }
    }
}
