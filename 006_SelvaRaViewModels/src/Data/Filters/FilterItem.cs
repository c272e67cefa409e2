/*
 * Base view-model for one search filter row. It holds a title, a comparison chosen from a list
 * built from the value type, and one or two typed values, and it turns them into a SearchFilter.
 * Changing the comparison or a value revalidates the affected values and raises change notices for
 * Details, a readable summary built from the comparison label and the values. Subclasses supply
 * the concrete value type, the initial values and CreateNew, which Copy uses to clone an item.
 */
using SelvaRa.Library;
using SelvaRa.Library.Localization;
using SelvaRa.Library.Wpf;
using SelvaRa.Localization;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Search;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.ViewModels.Data.Filters
{
    public abstract class FilterItem<T> : ValidatedNotifier, IFilterItem
    {
        public FilterItem(string title, FilterValueType valueType, SearchFilterProperties filterProperties, string booleanLabel = null)
        {
            // Title is set first because the Comparison assignment below triggers validation, and
            // its error messages include the title.
            Title = title;
            ValueType = valueType;
            AvailableComparisons = GetAvailableComparisons(valueType);
            // The first entry of the type's comparison list becomes the default. Assigning it
            // through the setter validates both values immediately.
            Comparison = AvailableComparisons.FirstOrDefault().Value;
            Properties = filterProperties;

            BooleanLabel = booleanLabel;
        }


        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get => GetNotifyProperty<string>();
            protected set => SetNotifyProperty(value);
        }

        /// <summary>
        /// Gets or sets the boolean label.
        /// </summary>
        public string BooleanLabel
        {
            get => GetNotifyProperty<string>();
            protected set => SetNotifyProperty(value);
        }

        /// <summary>
        /// Gets the details.
        /// </summary>
        public string Details
        {
            get
            {
                var compName = GetName(ValueType, Comparison);
                var val1 = GetValueString(Value1);
                var val2 = GetValueString(Value2);

                string result;

                // Text filters always use the generic template. Other types pick a template by
                // comparison, and any comparison not listed, such as OUTSIDE, falls back to the
                // generic one.
                if (ValueType == FilterValueType.Text)
                    result = DsResources.Logic_SpecifiedValue;
                else
                {
                    switch (Comparison)
                    {
                        case SearchComparisonType.EQU:
                        case SearchComparisonType.NEQ:
                        case SearchComparisonType.GRT:
                        case SearchComparisonType.LES:
                        case SearchComparisonType.GEQ:
                        case SearchComparisonType.LEQ:
                            result = DsResources.Logic_ComparedToValue;
                            break;
                        case SearchComparisonType.BETWEEN:
                            result = DsResources.Logic_BetweenValue1AndValue2;
                            break;
                        default:
                            result = DsResources.Logic_SpecifiedValue;
                            break;
                    }
                }

                // Every template receives the same three arguments: the comparison label, the
                // first value and the second value; string.Format ignores any it does not use. For
                // example, an integer BETWEEN filter with values 3 and 7 formats the between
                // template with the between label, 3 and 7.
                return string.Format(result, compName, val1, val2);
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public SearchFilterProperties Properties { get; }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        /// <value>
        /// The type of the value.
        /// </value>
        public FilterValueType ValueType { get; }

        /// <summary>
        /// Gets or sets the available comparisons.
        /// </summary>
        public List<SelectableItem<SearchComparisonType>> AvailableComparisons
        {
            get => GetNotifyProperty<List<SelectableItem<SearchComparisonType>>>();
            protected set => SetNotifyProperty(value);
        }

        /// <summary>
        /// Gets or sets the comparison.
        /// </summary>
        public SearchComparisonType Comparison
        {
            get => GetNotifyProperty<SearchComparisonType>();
            set
            {
                SetNotifyProperty(value);

                // Details and RequiresTwoValues are computed from Comparison, so their change
                // notices are raised explicitly.
                OnPropertyChanged("Details");
                OnPropertyChanged("RequiresTwoValues");

                // Both values are revalidated because whether Value2 is checked depends on
                // RequiresTwoValues, and a subclass may tie its emptiness rule to the comparison.
                // For example, switching from BETWEEN to GRT makes ValidateValue2 return null.
                SetErrors(ValidateValue1(), nameof(Value1));
                SetErrors(ValidateValue2(), nameof(Value2));
            }
        }

        /// <summary>
        /// Gets a value indicating whether [requires two values].
        /// </summary>
        public bool RequiresTwoValues => Comparison == SearchComparisonType.OUTSIDE ||
                                         Comparison == SearchComparisonType.BETWEEN;

        /// <summary>
        /// Gets or sets the value1.
        /// </summary>
        public virtual T Value1
        {
            get => GetNotifyProperty<T>();
            set
            {
                // The value is stored before validation so the validator reads the new value.
                // Details is then refreshed because it embeds the value.
                SetNotifyProperty(value);

                SetErrors(ValidateValue1(), nameof(Value1));

                OnPropertyChanged("Details");
            }
        }

        /// <summary>
        /// Gets or sets the value2.
        /// </summary>
        public virtual T Value2
        {
            get => GetNotifyProperty<T>();
            set
            {
                SetNotifyProperty(value);

                SetErrors(ValidateValue2(), nameof(Value2));

                OnPropertyChanged("Details");
            }
        }

        /// <summary>
        /// Explicit interface members expose the values as object, which boxes value types such as
        /// double.
        /// </summary>
        object IFilterItem.Value1 => Value1;
        object IFilterItem.Value2 => Value2;

        /// <summary>
        /// Stays false unless a subclass sets it, and ValidateValue reads it on every check.
        /// </summary>
        public bool AllowEmptyValues { get; protected set; }

        protected virtual List<string> ValidateValue1() => ValidateValue(Value1);

        /// <summary>
        /// Returns null rather than an empty list when the comparison uses only one value.
        /// </summary>
        protected virtual List<string> ValidateValue2() =>
            RequiresTwoValues ? ValidateValue(Value2) : null;

        protected List<string> ValidateValue(T value)
        {
            var result = new List<string>();

            // For the value-type filters (bool, double, DateTime) a value is never null, so this
            // check can only fail for string or object values.
            if (value == null && AllowEmptyValues == false)
                result.Add(string.Format(LibraryResources.DataValidation_CannotBeEmpty, Title));

            return result;
        }

        protected virtual string GetValueString(T value)
        {
            // A null value yields null, which string.Format renders as an empty string.
            if (value == null) return null;
            return value.ToString();
        }

        /// <summary>
        /// Creates a copy of the item.
        /// </summary>
        public virtual IFilterItem Copy()
        {
            // CreateNew returns a fresh item with constructor defaults. The source's comparison,
            // values and label then overwrite those defaults through the normal setters, so the
            // copy is revalidated and, for dates, clamped.
            var newItem = CreateNew(Title, Properties);
            newItem.Comparison = Comparison;
            newItem.Value1 = Value1;
            newItem.Value2 = Value2;
            newItem.BooleanLabel = BooleanLabel;

            return newItem;
        }

        protected abstract FilterItem<T> CreateNew(string title, SearchFilterProperties filterProperties);

        /// <summary>
        /// Gets the available comparisons.
        /// </summary>
        public static List<SelectableItem<SearchComparisonType>> GetAvailableComparisons(FilterValueType valueType)
        {
            // The order of additions matters because the first entry becomes the default
            // comparison. Value types not listed here get an empty list.
            var comparisons = new List<SelectableItem<SearchComparisonType>>();

            switch (valueType)
            {
                case FilterValueType.Text:
                    AddComparison(SearchComparisonType.CONTAINS);
                    AddComparison(SearchComparisonType.NOT_CONTAINS);
                    AddComparison(SearchComparisonType.EQU);
                    AddComparison(SearchComparisonType.NEQ);
                    // For text, GEQ and LEQ are reused as starts-with and ends-with; GetName
                    // supplies those labels.
                    AddComparison(SearchComparisonType.GEQ);
                    AddComparison(SearchComparisonType.LEQ);
                    break;
                case FilterValueType.Date:
                case FilterValueType.Integer:
                    AddComparison(SearchComparisonType.EQU);
                    AddComparison(SearchComparisonType.NEQ);
                    AddComparison(SearchComparisonType.GRT);
                    AddComparison(SearchComparisonType.GEQ);
                    AddComparison(SearchComparisonType.LEQ);
                    AddComparison(SearchComparisonType.LES);
                    AddComparison(SearchComparisonType.BETWEEN);
                    AddComparison(SearchComparisonType.OUTSIDE);
                    break;
                case FilterValueType.Decimal:
                    AddComparison(SearchComparisonType.GRT);
                    AddComparison(SearchComparisonType.GEQ);
                    AddComparison(SearchComparisonType.LEQ);
                    AddComparison(SearchComparisonType.LES);
                    AddComparison(SearchComparisonType.BETWEEN);
                    break;
                case FilterValueType.List:
                    AddComparison(SearchComparisonType.EQU);
                    AddComparison(SearchComparisonType.NEQ);
                    break;
                case FilterValueType.Boolean:
                    AddComparison(SearchComparisonType.EQU);
                    break;
            }

            // Local function that captures the list and the value type, so each entry gets its
            // type-specific label.
            void AddComparison(SearchComparisonType comparisonType) =>
                comparisons.Add(new SelectableItem<SearchComparisonType>(comparisonType,
                    GetName(valueType, comparisonType)));

            return comparisons;
        }

        protected static string GetName(FilterValueType valueType, SearchComparisonType comparison)
        {
            // Text comparisons get worded labels, and any comparison outside the text set reads as
            // undefined.
            if (valueType == FilterValueType.Text)
                switch (comparison)
                {
                    case SearchComparisonType.CONTAINS:
                        return DsResources.Filter_Contains;
                    case SearchComparisonType.NOT_CONTAINS:
                        return DsResources.Filter_DoesNotContain;
                    case SearchComparisonType.EQU:
                        return DsResources.Filter_Is;
                    case SearchComparisonType.NEQ:
                        return DsResources.Filter_IsNot;
                    case SearchComparisonType.GEQ:
                        return DsResources.Filter_StartsWith;
                    case SearchComparisonType.LEQ:
                        return DsResources.Filter_EndsWith;
                    default:
                        return DsResources.Undefined;
                }

            // Other types use symbols for ordered comparisons and worded labels for the two range
            // comparisons.
            switch (comparison)
            {
                case SearchComparisonType.EQU:
                    return "=";
                case SearchComparisonType.NEQ:
                    return "≠";

                case SearchComparisonType.GRT:
                    return ">";
                case SearchComparisonType.GEQ:
                    return "≥";
                case SearchComparisonType.LEQ:
                    return "≤";
                case SearchComparisonType.LES:
                    return "<";

                case SearchComparisonType.BETWEEN:
                    return DsResources.Filter_Between;
                case SearchComparisonType.OUTSIDE:
                    return DsResources.Filter_NotBetween;
                default:
                    return DsResources.Undefined;
            }
        }


        /// <summary>
        /// Returns the same summary as Details.
        /// </summary>
        public override string ToString() => Details;

        /// <summary>
        /// Both values are passed even when the comparison uses only one.
        /// </summary>
        public virtual SearchFilter CreateFilter() => new SearchFilter(Properties, Comparison, Value1, Value2);
    }
}
