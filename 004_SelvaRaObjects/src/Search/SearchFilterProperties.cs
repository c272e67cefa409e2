/*
 * Names the left-hand side of a search condition by an enum property, a lambda expression or both,
 * together with a date comparison mode. UseExpression is true exactly when a constructor that
 * takes an expression was used.
 */
using System;
using System.Linq.Expressions;
using SelvaRa.Objects.Data.Search.Constants;

namespace SelvaRa.Objects.Search
{
    public class SearchFilterProperties
    {
        public Enum PropertyType { get; }
        public LambdaExpression LhsExpression { get; }
        public DateComparisonType DateComparisonType { get; }
        public bool UseExpression { get; }

        /// <summary>
        /// This shared instance has no property and no expression, and its DateComparisonType is
        /// left at the enum's default value. SearchFilter uses it for every And and Or group node.
        /// </summary>
        public static readonly SearchFilterProperties SearchGroup = new SearchFilterProperties();

        private SearchFilterProperties()
        {
            this.UseExpression = false;
        }

        public SearchFilterProperties(Enum propertyType, DateComparisonType dateComparisonType = DateComparisonType.Day_Only)
        {
            PropertyType = propertyType;
            LhsExpression = null;
            DateComparisonType = dateComparisonType;
            UseExpression = false;
        }

        public SearchFilterProperties(LambdaExpression propertyExpression, DateComparisonType dateComparisonType = DateComparisonType.Day_Only)
        {
            PropertyType = null;
            LhsExpression = propertyExpression;
            DateComparisonType = dateComparisonType;
            UseExpression = true;
        }

        /// <summary>
        /// This form keeps PropertyType alongside the expression, and it sets UseExpression to true
        /// as the expression-only form does.
        /// </summary>
        public SearchFilterProperties(Enum propertyType, LambdaExpression propertyExpression, DateComparisonType dateComparisonType = DateComparisonType.Day_Only)
        {
            PropertyType = propertyType;
            LhsExpression = propertyExpression;
            DateComparisonType = dateComparisonType;
            UseExpression = true;
        }
    }
}
