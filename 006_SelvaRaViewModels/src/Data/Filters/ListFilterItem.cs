/*
 * Filter whose value is chosen from a FilterOptionList. The value is an option's Value, its
 * display text is the option's Name, and copies share the same option list instance.
 */
using SelvaRa.Library.Wpf;
using SelvaRa.Objects.Search;
using System.Linq;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class ListFilterItem : FilterItem<object>, ICollectionFilterItem
    {
        public ListFilterItem(string title, FilterOptionList collection, SearchFilterProperties filterProperties,
            bool allowEmptyValues = false) : base(title, FilterValueType.List, filterProperties)
        {
            AvailableValues = collection;
            // Set before Value1 so the initial selection is validated with the caller's choice on
            // empty values. The base constructor has already validated once with empty values
            // disallowed.
            AllowEmptyValues = allowEmptyValues;

            // Starts at the first option's value, or at null when the list is null or empty.
            Value1 = AvailableValues?.Any() ?? false ? AvailableValues.FirstOrDefault().Value : null;
        }


        public FilterOptionList AvailableValues
        {
            get => GetNotifyProperty<FilterOptionList>();
            set => SetNotifyProperty(value);
        }

        public override object Value1
        {
            get => base.Value1;
            set => base.Value1 = value;
        }

        /// <summary>
        /// Gets the value path.
        /// </summary>
        public string ValuePath => "Value";

        /// <summary>
        /// Gets the display path.
        /// </summary>
        public string DisplayPath => "Name";


        protected override string GetValueString(object value)
        {
            // Shows the matching option's name, falling back to the value's ToString when no
            // option matches.
            var selection = AvailableValues.FirstOrDefault(p => Equals(p.Value, value));
            return selection?.Name ?? base.GetValueString(value);
        }

        protected override FilterItem<object> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            return new ListFilterItem(title, AvailableValues, filterProperties, AllowEmptyValues);
        }
    }
}
