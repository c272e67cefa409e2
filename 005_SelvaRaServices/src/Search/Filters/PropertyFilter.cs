/*
 * Filters on a member reached by a dotted path, taken either from an enum value's EntityPath or
 * given directly. At expression time the path is walked from the shared parameter, Value is
 * converted to the member's type, and the comparison is built by FilterUtils.
 */
using SelvaRa.Objects.Data.Search.Constants;
using System;
using System.Linq.Expressions;

namespace SelvaRa.Services.Search.Filters
{
    public class PropertyFilter<T> : Filter<T>
    {
        public PropertyFilter(Enum propertyType,
            SearchComparisonType test,
            object value,
            OperatorType continuation = OperatorType.AND)
            : base(continuation)
        {
            PropertyType = propertyType;
            // The path is resolved once, at construction, so later changes to the enum mapping do
            // not affect this filter.
            EntityPath = FilterUtils.GetEntityPath(propertyType);
            Test = test;
            Value = value;
        }

        public PropertyFilter(string entityPath,
            SearchComparisonType test,
            object value,
            OperatorType continuation = OperatorType.AND)
            : base(continuation)
        {
            // A filter built from a raw path has no enum, so PropertyType stays null.
            PropertyType = null;
            EntityPath = entityPath;
            Test = test;
            Value = value;
        }

        public Enum PropertyType { get; }

        public string EntityPath { get; }

        public SearchComparisonType Test { get; set; }

        public object Value { get; set; }

        public DateComparisonType DateComparisonType { get; set; }

        public override Expression GetFilterExpression(ParameterExpression parameter)
        {
            // An empty path yields a null lhs here, because GetEntityPropertyAsExpression returns
            // only member expressions.
            var lhs = FilterUtils.GetEntityPropertyAsExpression(
                parameter,
                EntityPath);
            var rhs = FilterUtils.CreateConstant(lhs, Value);

            return FilterUtils.CreateFilterComparison(lhs, rhs, Test, DateComparisonType);
        }
    }
}
