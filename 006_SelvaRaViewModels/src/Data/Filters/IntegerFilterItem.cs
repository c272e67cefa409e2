/*
 * Integer filter that stores doubles but uses the integer comparison set, which includes equality
 * and outside-range. Both values start at zero, and equality is the default.
 */
using SelvaRa.Objects.Search;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class IntegerFilterItem : FilterItem<double>
    {
        public IntegerFilterItem(string title, SearchFilterProperties filterProperties) :
            base(title, FilterValueType.Integer, filterProperties)
        {
            Value1 = 0;
            Value2 = 0;
        }

        protected override FilterItem<double> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            return new IntegerFilterItem(title, filterProperties);
        }
    }
}
