/*
 * Builds an "is in list" test: the member chosen by the lambda must be one of the items in Value.
 * It is expressed as Enumerable.Contains(Value, member), so the values travel in the tree as a
 * constant. A nullable member must also have a value, so nulls never match.
 */
using SelvaRa.Objects.Data.Search.Constants;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace SelvaRa.Services.Search.Filters
{
    public class ExpressionInFilter<T, U> : Filter<T>
    {
        public ExpressionInFilter(LambdaExpression propertyExpression,
            IEnumerable<U> value,
            OperatorType continuation = OperatorType.AND)
            : base(continuation)
        {
            PropertyExpression = propertyExpression;
            Value = value;
        }

        public LambdaExpression PropertyExpression { get; }

        public IEnumerable<U> Value { get; set; }

        public DateComparisonType DateComparisonType { get; set; }

        public override Expression GetFilterExpression(ParameterExpression parameter)
        {
            var memberForPredicate = PropertyExpression;
            var replacedExpression = new ReplaceExpressionVisitor(memberForPredicate.Parameters[0], parameter)
                .Visit(memberForPredicate.Body);

            // Uses the runtime type of Value; a List<int> yields IEnumerable<int>.
            var containerType = FilterUtils.GetEnumerableInterface(Value.GetType());
            var enumerableTypeArgs = new[] { typeof(U) };
            var enumerableContainsTypeArgs = new[] { containerType, typeof(U) };
            // Finds Contains with one type argument and two parameters, which rules out the
            // overload that takes a comparer; the result is closed over U.
            var enumerableContainsMethod = (MethodInfo)FilterUtils.GetGenericMethod(
                typeof(System.Linq.Enumerable),
                "Contains",
                enumerableTypeArgs,
                enumerableContainsTypeArgs,
                BindingFlags.Static);

            var valueExpression = Expression.Constant(Value);
            Expression hasValueExpression = null;
            // For an int? member with U of int, the test becomes member.HasValue &&
            // Contains(Value, member.Value), so the element types line up.
            if (FilterUtils.IsNullableValueType(replacedExpression.Type))
            {
                hasValueExpression = Expression.Property(replacedExpression, nameof(System.Nullable<int>.HasValue));
                replacedExpression = Expression.Property(replacedExpression, nameof(System.Nullable<int>.Value));
            }

            Expression call = Expression.Call(enumerableContainsMethod,
                valueExpression,
                replacedExpression);

            if (hasValueExpression != null)
            {
                // AndAlso short-circuits, so .Value is never read for rows where the member is
                // null.
                call = Expression.AndAlso(hasValueExpression, call);
            }

            return call;
        }
    }
}
