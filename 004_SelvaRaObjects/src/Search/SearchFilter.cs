/*
 * Describes either one search condition or a group of two. A leaf compares a property against
 * Value1 and an optional Value2. And and Or build a group node whose two values are the child
 * filters, so chained calls build a binary tree.
 */
namespace SelvaRa.Objects.Search
{
    using System;
    using Data.Search.Constants;

    public class SearchFilter
    {
        public SearchFilter(SearchFilterProperties properties, SearchComparisonType comparisonType, object value1, object value2 = null)
        {
            Properties = properties;
            ComparisonType = comparisonType;

            Value1 = value1;
            Value2 = value2;
        }

        public SearchFilter(Enum propertyType, SearchComparisonType comparisonType, object value1, object value2 = null)
        {
            // An enum property alone always compares dates by day only here; the
            // SearchFilterProperties overload lets a caller choose another date mode.
            Properties = new SearchFilterProperties(propertyType, DateComparisonType.Day_Only);
            ComparisonType = comparisonType;

            Value1 = value1;
            Value2 = value2;
        }

        public static SearchFilter And(SearchFilter lhs, SearchFilter rhs)
        {
            // Group nodes share the single SearchGroup instance as their properties, and the
            // comparison type tells AND from OR.
            return new SearchFilter(SearchFilterProperties.SearchGroup, SearchComparisonType.AND, lhs, rhs);
        }

        public static SearchFilter Or(SearchFilter lhs, SearchFilter rhs)
        {
            return new SearchFilter(SearchFilterProperties.SearchGroup, SearchComparisonType.OR, lhs, rhs);
        }

        /// <summary>
        /// The instance forms put this filter on the left, so a.And(b).Or(c) gives OR(AND(a, b),
        /// c).
        /// </summary>
        public SearchFilter And(SearchFilter rhs)
        {
            return new SearchFilter(SearchFilterProperties.SearchGroup, SearchComparisonType.AND, this, rhs);
        }

        public SearchFilter Or(SearchFilter rhs)
        {
            return new SearchFilter(SearchFilterProperties.SearchGroup, SearchComparisonType.OR, this, rhs);
        }

        public SearchFilterProperties Properties { get; set; }
        public SearchComparisonType ComparisonType { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
    }
}
