/*
 * Filters on a member chosen by a caller-supplied lambda such as x => x.Age, comparing it to Value
 * with the chosen test. The lambda body is rebound to the shared query parameter, Value is
 * converted to the member's type, and FilterUtils builds the comparison.
 */
using SelvaRa.Objects.Data.Search.Constants;
using System.Linq.Expressions;

namespace SelvaRa.Services.Search.Filters
{
    public class ExpressionFilter<T> : Filter<T>
    {
        public ExpressionFilter(LambdaExpression propertyExpression,
            SearchComparisonType comparisonType,
            object value,
            OperatorType continuation = OperatorType.AND)
            : base(continuation)
        {
            PropertyExpression = propertyExpression;
            Test = comparisonType;
            Value = value;
        }

        public LambdaExpression PropertyExpression { get; }

        public SearchComparisonType Test { get; set; }

        public object Value { get; set; }

        public DateComparisonType DateComparisonType { get; set; }

        public override Expression GetFilterExpression(ParameterExpression parameter)
        {
            var memberForPredicate = PropertyExpression;
            // The lambda's own parameter is swapped for the shared one; without this the combined
            // Where lambda would reference an unbound parameter.
            var replacedExpression = new ReplaceExpressionVisitor(memberForPredicate.Parameters[0], parameter)
                .Visit(memberForPredicate.Body);

            // Converts Value to the member's type, e.g. the string "5" against an int? member
            // becomes 5 converted to int?.
            var rhs = FilterUtils.CreateConstant(replacedExpression, Value);

            return FilterUtils.CreateFilterComparison(replacedExpression,
                rhs,
                Test,
                DateComparisonType);
        }
    }
}
