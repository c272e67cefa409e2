/*
 * Boolean filter offering only an equality comparison; the value starts false and the label
 * becomes the base's boolean label.
 */
using SelvaRa.Objects.Search;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class BooleanFilterItem : FilterItem<bool>
    {
        public BooleanFilterItem(string title, SearchFilterProperties filterProperties, string label) : base(title,
            FilterValueType.Boolean, filterProperties, label)
        {
            Value1 = false;
        }

        protected override FilterItem<bool> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            // Copy assigns BooleanLabel after creating the item, so null is passed here.
            return new BooleanFilterItem(title, filterProperties, null);
        }
    }
}
