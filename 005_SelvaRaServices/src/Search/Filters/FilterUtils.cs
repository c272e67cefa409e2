/*
 * Builds LINQ expression trees for searches. ApplyFilters creates one parameter, CombineFilters
 * folds each filter's expression left to right using its Continuation, and the result becomes a
 * Where lambda. Filters call CreateConstant to convert the search value to the member's type, then
 * CreateFilterComparison, which dispatches to string, day-granular date or plain operator
 * comparisons. Reflection helpers resolve nullable types, IEnumerable<> interfaces and generic
 * method overloads.
 */
using SelvaRa.Library;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Data.Search.Extensions;
using SelvaRa.Objects.Search.Filters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SelvaRa.Services.Search.Filters
{
    public static class FilterUtils
    {
        /// <summary>
        /// Applies the search expression to given query expression.
        /// </summary>
        /// <typeparam name="T">Type of the search conditions.</typeparam>
        /// <param name="query">The query to use in the search.</param>
        /// <param name="filters">The search expression.</param>
        /// <returns>
        /// The query containing the search expression as criteria.
        /// </returns>
        public static IQueryable<T> ApplyFilters<T>(
            IQueryable<T> query,
            IEnumerable<IQueryableFilter<T>> filters)
        {
            // With no non-null filters the query is returned untouched, so no Where clause is
            // added.
            if (filters != null && filters.Any(p => p != null))
            {
                var tableParameter = GetTableExpression<T>();
                var filter = CombineFilters(tableParameter, filters);

                if (filter != null)
                    return query?
                        .Where(Expression.Lambda<Func<T, bool>>(filter, tableParameter));
            }

            return query;
        }

        /// <summary>
        /// Chains a list of condition criteria into a single expression.
        /// </summary>
        /// <typeparam name="T">Type of the search conditions.</typeparam>
        /// <param name="parameter">The parameter.</param>
        /// <param name="filters">The filters.</param>
        /// <returns>
        /// The chain expression.
        /// </returns>
        public static Expression CombineFilters<T>(
            ParameterExpression parameter,
            IEnumerable<IQueryableFilter<T>> filters)
        {
            // Null filters are dropped, and a null sequence becomes empty, so the loop below never
            // sees a null item.
            filters = filters?.Where(p => p != null) ?? new List<IQueryableFilter<T>>();

            if (filters.Any())
            {
                // The first filter's Continuation is ignored because nothing stands to its left.
                var left = filters?.FirstOrDefault().GetFilterExpression(parameter);

                foreach (var item in filters.Skip(1))
                {
                    var right = item.GetFilterExpression(parameter);
                    // Folding has no precedence: filters A, B(OR), C(AND) give (A || B) && C.
                    switch (item.Continuation)
                    {
                        case OperatorType.AND:
                            left = Expression.AndAlso(left, right);
                            break;
                        case OperatorType.OR:
                            left = Expression.OrElse(left, right);
                            break;
                    }
                }

                return left;
            }

            // An empty set yields true, so a Where built from it keeps every row.
            return Expression.Constant(true);
        }

        public static Expression CreateFilterComparison(
            Expression lhs,
            Expression rhs,
            SearchComparisonType test,
            DateComparisonType dateComparisonType = DateComparisonType.Day_Only)
        {
            // Nullable members dispatch on their underlying type, so a DateTime? member takes the
            // date path.
            var underlyingType = IsNullableValueType(lhs.Type)
                ? Nullable.GetUnderlyingType(lhs.Type)
                : lhs.Type;

            if (underlyingType == typeof(string))
            {
                return CreateStringComparison(lhs, rhs, test);
            }

            // A date with any mode other than Day_Only falls through to an exact comparison in
            // CreateDefaultComparison.
            if (underlyingType == typeof(DateTime) || underlyingType == typeof(DateTimeOffset))
            {
                if (dateComparisonType == DateComparisonType.Day_Only)
                {
                    return CreateDateComparison(lhs, rhs, test);
                }
            }

            return CreateDefaultComparison(lhs, rhs, test);
        }

        public static ParameterExpression GetTableExpression<T>(string paramName = "table")
        {
            return Expression.Parameter(
                typeof(T),
                paramName);
        }

        public static string GetEntityPath(Enum propertyType)
        {
            return propertyType.EntityPath();
        }

        public static MemberExpression GetEntityPropertyAsExpression(Expression parameter, Enum propertyType)
        {
            var entityPath = GetEntityPath(propertyType);

            return GetEntityPropertyAsExpression(parameter, entityPath);
        }

        /// <summary>
        /// A dotted path is walked segment by segment: "Customer.Address.City" gives
        /// table.Customer.Address.City, and empty segments such as those from "A..B" are skipped.
        /// </summary>
        public static MemberExpression GetEntityPropertyAsExpression(Expression parameter, string entityPath)
        {
            Expression expressionProperty = parameter;

            if (!string.IsNullOrEmpty(entityPath))
            {
                var pathParts = entityPath.Split('.');

                foreach (var item in pathParts)
                {
                    if (!string.IsNullOrEmpty(item))
                        expressionProperty = Expression.Property(
                            expressionProperty,
                            item);
                }
            }

            // An empty path leaves the bare parameter, which is not a MemberExpression, so the
            // result is null.
            return expressionProperty as MemberExpression;
        }

        public static Expression CreateConstant(Expression lhs, object constant)
        {
            Expression rhs = null;

            if (lhs != null)
            {
                // The value is converted first so the constant has the member's type where
                // possible.
                rhs = Expression.Constant(ConvertToType(lhs.Type, constant));

                // A Convert is added for nullable members or mismatched types; for an int? member
                // and value 5, Constant(5) of int becomes Convert(5, int?), which Equal and the
                // other binary operators need.
                if ((rhs != null && IsNullableValueType(lhs.Type)) || rhs.Type != lhs.Type)
                {
                    rhs = Expression.Convert(rhs, lhs.Type);
                }
            }

            return rhs;
        }

        public static Expression CreateStringComparison(
             Expression lhs,
             Expression rhs,
             SearchComparisonType test)
        {
            if (lhs.Type != typeof(string))
            {
                throw new ArgumentException("Expression must be of type string.", nameof(lhs));
            }

            Expression filterExpression = null;

            // The ordering tests are given string meanings: GEQ means StartsWith and LEQ means
            // EndsWith. Tests not listed, such as GRT, return null.
            switch (test)
            {
                case SearchComparisonType.CONTAINS:
                    filterExpression = Expression.Call(lhs, typeof(string).GetMethod("Contains"), rhs);
                    break;
                case SearchComparisonType.NOT_CONTAINS:
                    // Negation is written as "!= true" around the call rather than as a Not node.
                    filterExpression = Expression.NotEqual(
                            Expression.Call(lhs, typeof(string).GetMethod("Contains"), rhs),
                            Expression.Constant(true));
                    break;
                case SearchComparisonType.EQU:
                    filterExpression = Expression.Call(lhs,
                            typeof(string).GetMethod("Equals", new[] { typeof(string) }),
                            rhs);
                    break;
                case SearchComparisonType.NEQ:
                    filterExpression = Expression.NotEqual(
                            Expression.Call(lhs,
                            typeof(string).GetMethod("Equals", new[] { typeof(string) }),
                            rhs),
                            Expression.Constant(true));
                    break;
                case SearchComparisonType.GEQ:
                    filterExpression = Expression.Call(lhs,
                            typeof(string).GetMethod("StartsWith", new[] { typeof(string) }),
                            rhs);
                    break;
                case SearchComparisonType.LEQ:
                    filterExpression = Expression.Call(lhs,
                            typeof(string).GetMethod("EndsWith", new[] { typeof(string) }),
                            rhs);
                    break;
            }

            return filterExpression;
        }

        /// <summary>
        /// Compares dates by whole days. rhs2 is midnight of the day after rhs, so the ranges run
        /// from rhs up to, but not including, the next midnight. With rhs at 15:00 on day D, EQU
        /// matches [D 15:00, D+1 00:00).
        /// </summary>
        public static Expression CreateDateComparison(
            Expression lhs,
            Expression rhs,
            SearchComparisonType test)
        {
            var isNullable = IsNullableValueType(lhs.Type);
            var type = isNullable ? Nullable.GetUnderlyingType(lhs.Type) : lhs.Type;

            // Compiles and runs the expression at build time, so rhs must not depend on the query
            // parameter; the next midnight is baked into the tree as a constant.
            Expression AddDay(Expression expr)
            {
                return Expression.Convert(
                    Expression.Constant(
                        Expression
                            .Lambda<Func<DateTime>>(Expression.Call(
                                Expression.Property(Expression.Property(expr, typeof(DateTimeOffset?).GetProperty("Value")), typeof(DateTimeOffset).GetProperty("Date")),
                                typeof(DateTime).GetMethod("AddDays"),
                                Expression.Constant(1.0)))
                            .Compile()()),
                    typeof(DateTimeOffset?));
            }

            // Evaluated at build time: when the member is nullable and the search value is empty,
            // the whole test becomes constant false and no row matches.
            Expression NotNullOrFalse(Expression rhsOriginal, Expression rhsAdjusted)
            {
                if (isNullable && !Expression
                    .Lambda<Func<bool>>(Expression.Property(rhs, lhs.Type.GetProperty("HasValue")))
                    .Compile()())
                {
                    return Expression.Constant(false);
                }

                return rhsAdjusted;
            }

            if (type != typeof(DateTime) && type != typeof(DateTimeOffset))
            {
                throw new ArgumentException("lhs must be of type DateTime or DateTimeOffset", nameof(lhs));
            }

            // Both sides are compared as DateTimeOffset?, the type AddDay gives.
            if (lhs.Type != typeof(DateTimeOffset?))
            {
                lhs = Expression.Convert(lhs, typeof(DateTimeOffset?));
                rhs = Expression.Convert(rhs, typeof(DateTimeOffset?));
            }

            // rhs2 is the next day's midnight and serves as the exclusive upper bound for EQU,
            // LEQ, GRT and NEQ.
            var rhs2 = AddDay(rhs);

            switch (test)
            {
                case SearchComparisonType.EQU:
                    {
                        var lhs1 = Expression.GreaterThanOrEqual(lhs, rhs);
                        var lhs2 = Expression.LessThan(lhs, rhs2);

                        return Expression.AndAlso(lhs1, lhs2);
                    }
                case SearchComparisonType.GEQ:
                    return NotNullOrFalse(rhs, Expression.GreaterThanOrEqual(lhs, rhs));
                // GRT starts from the next midnight, so any time on the searched day is excluded.
                case SearchComparisonType.GRT:
                    return NotNullOrFalse(rhs, Expression.GreaterThanOrEqual(lhs, rhs2));
                // LEQ stops before the next midnight, so it includes the rest of the searched day.
                case SearchComparisonType.LEQ:
                    return NotNullOrFalse(rhs, Expression.LessThan(lhs, rhs2));
                case SearchComparisonType.LES:
                    return NotNullOrFalse(rhs, Expression.LessThan(lhs, rhs));
                // NEQ is the complement of EQU: before rhs, or at or after the next midnight.
                case SearchComparisonType.NEQ:
                    {
                        var lhs1 = Expression.LessThan(lhs, rhs);
                        var lhs2 = Expression.GreaterThanOrEqual(lhs, rhs2);

                        return Expression.OrElse(lhs1, lhs2);
                    }
            }

            // Tests not listed above, such as CONTAINS, return null.
            return null;
        }

        /// <summary>
        /// Maps each test onto the matching binary operator; both sides must already share a type,
        /// which CreateConstant arranges. CONTAINS and NOT_CONTAINS return null.
        /// </summary>
        public static Expression CreateDefaultComparison(
            Expression lhs,
            Expression rhs,
            SearchComparisonType test)
        {
            switch (test)
            {
                case SearchComparisonType.EQU:
                    return Expression.Equal(lhs, rhs);
                case SearchComparisonType.GEQ:
                    return Expression.GreaterThanOrEqual(lhs, rhs);
                case SearchComparisonType.GRT:
                    return Expression.GreaterThan(lhs, rhs);
                case SearchComparisonType.LEQ:
                    return Expression.LessThanOrEqual(lhs, rhs);
                case SearchComparisonType.LES:
                    return Expression.LessThan(lhs, rhs);
                case SearchComparisonType.NEQ:
                    return Expression.NotEqual(lhs, rhs);
            }

            return null;
        }

        /// <summary>
        /// Determines whether t is generic nullable struct.
        /// </summary>
        /// <param name="t"></param>
        /// <returns>
        ///   <c>true</c> if t is generic nullable struct; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNullableValueType(Type t)
        {
            return t != null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// Returns the type itself when it already is IEnumerable&lt;X&gt;, otherwise the first
        /// IEnumerable&lt;&gt; interface that reflection lists, or null when there is none.
        /// </summary>
        public static Type GetEnumerableInterface(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return type;
            }

            return type.GetInterfaces().FirstOrDefault(t =>
                t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        }

        /// <summary>
        /// String is excluded even though it implements IEnumerable&lt;char&gt;, so it is treated
        /// as a scalar rather than a sequence of characters.
        /// </summary>
        public static Type GetEnumerableType(Type type)
        {
            var iface = GetEnumerableInterface(type);
            if (iface != null && type != typeof(string))
            {
                return iface.GetGenericArguments()[0];
            }

            return null;
        }

        /// <summary>
        /// Keeps the public methods that match the name, the generic arity and the parameter count,
        /// closes each over typeArgs, then lets the default binder pick the one whose parameters
        /// fit argTypes.
        /// </summary>
        public static MethodBase GetGenericMethod(Type type, string name,

            Type[] typeArgs, Type[] argTypes, BindingFlags flags)
        {
            var methodInfos = type.GetMethods()
                .Where(m => m.Name == name)
                .Where(m => m.GetGenericArguments().Length == typeArgs.Length)
                .Where(m => m.GetParameters().Length == argTypes.Length)
                .Select(m => m.MakeGenericMethod(typeArgs));

            return Type.DefaultBinder.SelectMethod(flags, methodInfos.ToArray(), argTypes, null);
        }

        /// <summary>
        /// Converts the value to the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The newly converted type.
        /// </returns>
        private static object ConvertToType(Type type, object value)
        {
            var underlyingType = type;

            var nullable = IsNullableValueType(type);

            if (nullable)
            {
                underlyingType = Nullable.GetUnderlyingType(type);
            }

            var valueType = value?.GetType();

            // A value already of the target or underlying type is returned as is.
            if (valueType == type || valueType == underlyingType)
            {
                return value;
            }

            if (value == null)
            {
                // A null value stays null for nullable or reference targets; for a non-nullable
                // value type it becomes the default, e.g. 0 for int.
                if (nullable || !type.IsValueType)
                {
                    if (value is string)
                        return string.Empty;

                    return value;
                }
                else
                {
                    return Activator.CreateInstance(type);
                }
            }

            // A bool target accepts only a parseable string; any other non-bool value falls
            // through to the final return unchanged.
            if (underlyingType == typeof(bool))
            {
                if (value is string)
                {

                    bool b;

                    if (bool.TryParse(value as string, out b) == false)
                        return value;

                    return b;
                }
            }
            else if (underlyingType == typeof(int))
            {
                var stringValue = value as string;
                if (stringValue != null)
                {

                    int i;

                    // An unparseable string such as "abc" becomes 0; non-strings go through
                    // Convert.ToInt32, which rounds, so 3.7 becomes 4.
                    return int.TryParse(stringValue, out i) ? i : 0;
                }
                else return Convert.ToInt32(value);
            }
            else if (underlyingType == typeof(DateTime))
            {
                var stringValue = value as string;
                if (stringValue != null)
                {

                    DateTime d;
                    // An unparseable string, and any type other than string or DateTimeOffset,
                    // becomes the current local time.
                    return DateTime.TryParse(stringValue, out d) ? d : DateTime.Now;
                }
                else if (value is DateTimeOffset)
                {
                    return ((DateTimeOffset)value).DateTime;
                }
                return DateTime.Now;
            }
            else if (underlyingType == typeof(DateTimeOffset))
            {
                var stringValue = value as string;
                if (stringValue != null)
                {
                    DateTimeOffset dto;
                    if (DateTimeOffset.TryParse(stringValue, out dto) == false)
                        return value;

                    return dto;
                }
                else if (value is DateTimeOffset)
                {
                    return value;
                }
                else if (value is DateTime)
                {
                    var dt = (DateTime)value;
                    // The DateTime's Kind decides the offset: UTC gives +00:00, otherwise the
                    // local offset is used.
                    return new DateTimeOffset(dt);
                }

                return DateTimeOffset.Now;
            }
            else if (underlyingType == typeof(double) || underlyingType == typeof(decimal))
            {
                if (value is string)
                {

                    double d;

                    // Only a decimal point is allowed, with invariant culture: "12.5" parses, but
                    // "-3" and "1,000" fail and the string is returned unchanged.
                    if (double.TryParse(value.ToString(), NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out d) == false)
                        return value;

                    return d;
                }
                else if (value is decimal)
                {
                    return (double)(decimal)value;
                }
                else if (value is ValueType)
                {

                    try
                    {
                        // Numeric value types are converted to double; other value types land in
                        // the catch and become 0.
                        return Convert.ToDouble(value);
                    }
                    catch
                    {
                        return 0;
                    }
                }
                return 0;
            }
            else if (underlyingType == typeof(string))
            {
                return value.ToString();
            }
            return value;
        }
    }
}
