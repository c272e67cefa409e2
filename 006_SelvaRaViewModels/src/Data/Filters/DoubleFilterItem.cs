/*
 * Decimal filter holding doubles that start at zero. Its comparison list has no equality or
 * inequality, so greater-than, the first entry, is the default.
 */
using SelvaRa.Objects.Search;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class DoubleFilterItem : FilterItem<double>
    {
        public DoubleFilterItem(string title, SearchFilterProperties filterProperties) : base(title,
            FilterValueType.Decimal, filterProperties)
        {
            Value1 = 0;
            Value2 = 0;
        }

        protected override FilterItem<double> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            return new DoubleFilterItem(title, filterProperties);
        }
    }
}
