/*
 * Option list of value/name pairs, kept in name order by the item constructor and by Add(value,
 * name); the inherited Add(item) does not re-sort.
 */
using SelvaRa.Library.Wpf;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class FilterOptionList : List<SelectableItem<object>>
    {
        public FilterOptionList()
        {
        }

        public FilterOptionList(IEnumerable<SelectableItem<object>> items)
        {
            foreach (var item in items)
                Add(item);

            Sort((item1, item2) => item1.Name.CompareTo(item2.Name));
        }

        public void Add(object value, string name)
        {
            Add(new SelectableItem<object>(value, name));
            Sort((item1, item2) => item1.Name.CompareTo(item2.Name));
        }

        public void RemoveKey(object key)
        {
            // Matches with object.Equals, so boxed keys compare by value. When nothing matches,
            // Remove receives null and normally changes nothing.
            var item = this.FirstOrDefault(p => Equals(p.Value, key));
            Remove(item);
        }
    }
}
