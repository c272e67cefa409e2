/*
 * Text filter whose values start as empty strings; whether an empty value is allowed depends on
 * the current comparison.
 */
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Search;
using System.Collections.Generic;

namespace SelvaRa.ViewModels.Data.Filters
{
    public class TextFilterItem : FilterItem<string>
    {
        public TextFilterItem(string title, SearchFilterProperties filterProperties) : base(title,
            FilterValueType.Text, filterProperties)
        {
            Value1 = string.Empty;
            Value2 = string.Empty;
        }

        protected override List<string> ValidateValue1()
        {
            // Recomputed on every validation: is and is-not accept empty values, while contains,
            // starts-with and ends-with do not. Only null counts as empty.
            AllowEmptyValues = Comparison == SearchComparisonType.EQU ||
                               Comparison == SearchComparisonType.NEQ;

            return base.ValidateValue1();
        }


        protected override FilterItem<string> CreateNew(string title, SearchFilterProperties filterProperties)
        {
            return new TextFilterItem(title, filterProperties);
        }
    }
}
