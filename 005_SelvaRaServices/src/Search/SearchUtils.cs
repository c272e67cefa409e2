/*
 * Turns SearchFilter trees and SortItem values into LINQ expression trees and applies them to an
 * IQueryable. ApplyFilter first rewrites a top-level BETWEEN or OUTSIDE into an AND or OR pair.
 * BuildQuery then recurses through AND and OR nodes. At each leaf it resolves the left-hand
 * property from a dotted entity path or a rebound lambda, coerces the filter value with
 * ConvertToType, and builds the test in CreateExpression or CreateContainedInExpression. Every
 * leaf shares one ParameterExpression, so the final Where lambda declares a single parameter;
 * ApplySorting builds a key selector the same way and chooses OrderBy or ThenBy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Data.Search;
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Data.Search.Extensions;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Search;

namespace SelvaRa.Services.Search
{
  /// <summary>
  /// Holds no state; each call builds fresh expressions, so calls can run in any order.
  /// </summary>
  public static class SearchUtils
  {
    /// <summary>
    /// A null filter stays null through InitComparisonTypes and the query comes back unfiltered;
    /// otherwise exactly one Where clause is added.
    /// </summary>
    public static IQueryable<T> ApplyFilter<T>(IQueryable<T> query,
      SearchFilter filter) where T: class
    {
      // This rewrite must come before BuildQuery, which has no case for BETWEEN or OUTSIDE and
      // would otherwise treat them as leaf comparisons.
      filter = InitComparisonTypes(filter);
      
      if (filter != null)
      {
        query = ApplyComparison(query, filter);
      }

      return query;
    }

    private static IQueryable<T> ApplyComparison<T>(IQueryable<T> query,
      SearchFilter filter) where T: class
    {
      // This single parameter instance is passed to every leaf and to the visitor; the lambda
      // built below is valid only if all leaves reference this same object.
      var parameter = Expression.Parameter(typeof(T), "table");
      var comparison = BuildQuery(parameter, filter);

      // A null comparison means some part of the tree could not be built, for example a date test
      // with a non-Day_Only comparison type.
      if (comparison != null)
      {
        return query?.Where(Expression.Lambda<Func<T, bool>>(comparison, parameter));
      }

      // Rather than leaving the query unfiltered, an unbuildable filter matches no rows.
      return query?.Where(p => false);
    }

    private static Expression BuildQuery(ParameterExpression parameter, SearchFilter filter)
    {
      if (parameter == null) return null;
      
      Expression exp = null;
      switch (filter.ComparisonType)
      {
        // AND and OR need both children to build. If either returns null the node is null too, and
        // that null travels up to the Where(p => false) in ApplyComparison.
        case SearchComparisonType.AND:
          Expression filter1Exp = BuildQuery(parameter, filter.Value1 as SearchFilter);
          Expression filter2Exp = BuildQuery(parameter, filter.Value2 as SearchFilter);

          if (filter1Exp != null && filter2Exp != null)
          {
            exp = Expression.AndAlso(filter1Exp, filter2Exp);
          }

          break;
        case SearchComparisonType.OR:
          Expression filter1Expression = BuildQuery(parameter, filter.Value1 as SearchFilter);
          Expression filter2Expression = BuildQuery(parameter, filter.Value2 as SearchFilter);

          if (filter1Expression != null && filter2Expression != null)
          {
            exp = Expression.OrElse(filter1Expression, filter2Expression);
          }

          break;
        default:
          Expression property = null;
          var comparisonType = filter.ComparisonType;
          var properties = filter.Properties;
          // The lambda body still refers to its own parameter; the visitor swaps in the shared one
          // so the body is bound by the lambda built in ApplyComparison.
          if (properties.UseExpression)
          {
            var visitor = new SearchParameterVisitor(parameter);
            property = visitor.Visit(properties.LhsExpression!.Body);
          }
          else
          {
            // The property type's EntityPath gives a dotted path that is walked member by member
            // from the parameter.
            var path = properties.PropertyType.EntityPath();
            property = GetEntityPropertyAsExpression(parameter, path);
          }
          
          if (property != null)
          {
            // Contained tests skip ConvertToType, so the collection is used as given and its
            // element type must fit the property type.
            if (comparisonType == SearchComparisonType.IS_CONTAINED ||
              comparisonType == SearchComparisonType.IS_NOT_CONTAINED)
            {
              // A string value also passes this check, because string implements IEnumerable.
              if (filter.Value1 is IEnumerable collection)
              {
                exp = CreateContainedInExpression(property, collection);

                // IsNotContained is the negation of IsContained, so a row whose value is absent from
                // the collection matches.
                if (filter.ComparisonType == SearchComparisonType.IS_NOT_CONTAINED)
                {
                  exp = Expression.Not(exp);
                }
              }
              else
              {
                throw new ArgumentException(
                  "IS_CONTAINED filter value must be an IEnumerable");
              }
            }
            else
            {
              object value = filter.Value1;
              // Coerces the raw filter value to the property's type. For example, "5" against an
              // int property becomes an int constant 5.
              var convertedExpression = ConvertToType(property.Type,
                value);

              if (convertedExpression != null)
              {
                // Expression comparisons need both operands to have the same type. An int?
                // property with the int constant 5 from ConvertToType therefore gets the constant
                // wrapped in Convert to int?.
                if (property.Type.IsNullableValueType() &&
                  convertedExpression.Type != property.Type)
                {
                  convertedExpression = Expression.Convert(
                    convertedExpression, property.Type);
                }

                exp = CreateExpression(property, convertedExpression,
                  comparisonType, filter.Properties.DateComparisonType);
              }
            }
          }
          break;
      }

      return exp;
    }

    /// <summary>
    /// Builds list.Contains(lhs) with the list embedded as a constant. An int[] {1, 2} is copied
    /// into a new List&lt;int&gt;; a List&lt;int&gt; is used as is. When no generic enumerable
    /// interface is found, the result is constant false, so IS_CONTAINED matches nothing and its
    /// negation matches everything.
    /// </summary>
    public static Expression CreateContainedInExpression(Expression lhs,
      IEnumerable collection)
    {
      Expression result = null;

      var enumerableType = collection.GetType().GetEnumerableInterface();
      if (enumerableType != null)
      {
        var collectionTypeArg = enumerableType.GetEnumerableGenericType();
        var listType = (typeof(List<>)).MakeGenericType(new[] {collectionTypeArg});

        ConstantExpression collectionExpression;
        if (collection.GetType() != listType)
        {
          var permissiveList =
            Activator.CreateInstance(listType) as System.Collections.IList;
          foreach (var item in collection)
          {
            permissiveList.Add(item);
          }

          collectionExpression = Expression.Constant(permissiveList);
        }
        else
        {
          collectionExpression = Expression.Constant(collection);
        }

        // Expression.Call requires the type of lhs to be assignable to the list's element type, so
        // an int? property checked against a List<int> is rejected when the call is built.
        var containsMethod = listType.GetMethod("Contains");
        result = Expression.Call(collectionExpression, containsMethod, lhs);
      }

      return result ?? Expression.Constant(false);
    }

    /// <summary>
    /// Builds one comparison between a property expression and an already converted value.
    /// Collection properties are handled by recursing into an Any call. Strings, dates and other
    /// types each follow their own branch, and any test a branch does not handle yields null.
    /// </summary>
    private static Expression CreateExpression(Expression lhs,
      Expression rhs, SearchComparisonType test,
      DateComparisonType dateComparisonType = DateComparisonType.Day_Only)
    {
      var valueType = lhs.Type.IsNullableValueType() ? 
        Nullable.GetUnderlyingType(lhs.Type) : lhs.Type;
      // ConvertToType also reduces generic property types to their element type, so rhs here
      // already has the element type that the inner comparison expects.
      var elementType = valueType.GetEnumerableGenericType();
      if (elementType != null)
      {
        var param = Expression.Parameter(elementType, "linqParam");
        var enumerableInterfaceGenericType = lhs.Type.GetEnumerableInterface();
        var funcT = typeof(Func<,>).MakeGenericType(elementType, typeof(bool));
        var anyMethod =
          (MethodInfo) typeof(Enumerable).GetGenericMethod("Any",
            new[] {elementType}, new[] {enumerableInterfaceGenericType, funcT},
            BindingFlags.Static);
        // The inner call uses the element parameter as its lhs, so a collection of collections
        // nests a further Any.
        var lambda = Expression.Lambda(CreateExpression(param, rhs, test, dateComparisonType), param);
        // The property is cast to its IEnumerable<> interface because the Any overload was
        // resolved against that exact parameter type.
        var convertCall = Expression.Convert(lhs, enumerableInterfaceGenericType);
        return Expression.Call(anyMethod, convertCall, lambda);
      }

      if (test == SearchComparisonType.IS_CONTAINED ||
        test == SearchComparisonType.IS_NOT_CONTAINED)
      {
        throw new ArgumentException(
          "CreateExpression cannot be used for is contained comparisons");
      }
      
      if (valueType == typeof(string))
      {
        Expression expression = null;
        // An empty search value also accepts rows whose column is null, which the Contains or
        // Equals call alone would not match.
        var emptyCreated = Expression.AndAlso(
          Expression.Equal(rhs, Expression.Constant("")),
          Expression.Equal(lhs, Expression.Constant(null)));
        var isContains = Expression.OrElse(Expression.Call(lhs,
          typeof(string).GetMethod("Contains", new[] {typeof(string)}), rhs), emptyCreated);
        var isEquals = Expression.OrElse(Expression.Call(lhs,
          typeof(string).GetMethod("Equals", new[] {typeof(string)}), rhs),
          emptyCreated);
        switch (test)
        {
          case SearchComparisonType.CONTAINS:
            expression = isContains;
            break;
          case SearchComparisonType.NOT_CONTAINS:
            // NOT_CONTAINS with search "x" matches a null column through notEmpty. With search ""
            // a null column passes isContains, notEmpty is false, and the row does not match.
            var notEmpty = Expression.AndAlso(
              Expression.NotEqual(rhs, Expression.Constant("")),
              Expression.Equal(lhs, Expression.Constant(null)));
            expression = Expression.OrElse(Expression.Not(isContains), notEmpty);
            break;
          case SearchComparisonType.EQU:
            expression = isEquals;
            break;
          case SearchComparisonType.NEQ:
            expression = Expression.Not(isEquals);
            break;
          // For strings, GEQ is built as StartsWith and LEQ as EndsWith. GRT and LES have no
          // string case and leave expression null.
          case SearchComparisonType.GEQ:
            expression = Expression.Call(lhs,
              typeof(string).GetMethod("StartsWith",
                new[] {typeof(string)}), rhs);
            break;
          case SearchComparisonType.LEQ:
            expression = Expression.Call(lhs,
              typeof(string).GetMethod("EndsWith",
                new[] {typeof(string)}), rhs);
            break;
        }

        return expression;
      }

      if (valueType == typeof(DateTime) || valueType == typeof(DateTimeOffset))
      {
        // DateTime, DateTime? and DateTimeOffset operands are all converted to DateTimeOffset?
        // so the day arithmetic and HasValue check below apply to one type.
        if (lhs.Type != typeof(DateTimeOffset?))
        {
          lhs = Expression.Convert(lhs, typeof(DateTimeOffset?));
          rhs = Expression.Convert(rhs, typeof(DateTimeOffset?));          
        }

        if (dateComparisonType == DateComparisonType.Day_Only)
        {
          // Compiling rhs evaluates it while the query is being built. This works because rhs only
          // wraps the constant from ConvertToType; a null date value then makes the test match no
          // rows.
          var hasValue = Expression.Lambda<Func<bool>>(Expression.Property(rhs,
            typeof(DateTimeOffset?).GetProperty("HasValue"))).Compile()();
          if (!hasValue)
          {
            return Expression.Constant(false);
          }

          var rhsPlus1Day = AddDay(rhs);
          // Given rhs at day D 10:00, EQU spans from D 10:00 up to D+1 00:00, GEQ starts at D
          // 10:00, GRT starts at D+1 00:00, LEQ ends before D+1 00:00, and LES ends before D
          // 10:00.
          switch (test)
          {
            case SearchComparisonType.EQU:
              var expression1 = Expression.GreaterThanOrEqual(lhs, rhs);
              var expression2 = Expression.LessThan(lhs, rhsPlus1Day);
              return Expression.AndAlso(expression1, expression2);
            case SearchComparisonType.GEQ:
              return Expression.GreaterThanOrEqual(lhs, rhs);
            case SearchComparisonType.GRT:
              return Expression.GreaterThanOrEqual(lhs, rhsPlus1Day);
            case SearchComparisonType.LEQ:
              return Expression.LessThan(lhs, rhsPlus1Day);
            case SearchComparisonType.LES:
              return Expression.LessThan(lhs, rhs);
            case SearchComparisonType.NEQ:
              var expression3 = Expression.LessThan(lhs, rhs);
              var expression4 = Expression.GreaterThanOrEqual(lhs, rhsPlus1Day);
              return Expression.OrElse(expression3, expression4);
          }          
        }

        // Any other date comparison type, or a test with no case above, gives null; BuildQuery
        // passes that null upward.
        return null;
      }
      
      // Both operands must already share a type, which BuildQuery ensures for nullable properties.
      // A test such as CONTAINS on a number yields null.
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
    /// Evaluates rhs.Value.Date.AddDays(1) immediately, so a value at D 15:30 becomes D+1 00:00.
    /// Because the result is computed here, rhs must not depend on the query parameter.
    /// </summary>
    private static Expression AddDay(Expression rhs)
    {
      /*
       * Expression.Constant is important because if we don't pass the
       * constant, we will get variable. This is due quotes done under
       * hood while expression building that we got constant in debug
       * mode. Problem under constant exist only for DateTime Expression,
       * because DateTime is not a primitive it needs quotes.
       */
      var constant = Expression.Constant(Expression.Lambda<Func<DateTime>>(
        Expression.Call(
          Expression.Property(
            Expression.Property(rhs, typeof(DateTimeOffset?).GetProperty("Value")),
            typeof(DateTimeOffset).GetProperty("Date")
            ), typeof(DateTime).GetMethod("AddDays"), Expression.Constant(1d)
          )
        ).Compile()());

      return Expression.Convert(constant, typeof(DateTimeOffset?));
    }

    /// <summary>
    /// BETWEEN(a, b) becomes AND(GEQ a, LEQ b), which includes both ends; OUTSIDE(a, b) becomes
    /// OR(LES a, GRT b), which excludes them. For example, BETWEEN 3 and 7 on an int gives x &gt;=
    /// 3 &amp;&amp; x &lt;= 7. Only the filter passed in is rewritten; its children are left as
    /// they are.
    /// </summary>
    private static SearchFilter InitComparisonTypes(SearchFilter filter)
    {
      switch (filter?.ComparisonType)
      {
        case SearchComparisonType.BETWEEN:
          var value1 = new SearchFilter(filter.Properties,
            SearchComparisonType.GEQ, filter.Value1);
          var value2 = new SearchFilter(filter.Properties,
            SearchComparisonType.LEQ, filter.Value2);

          filter = new SearchFilter(filter.Properties,
            SearchComparisonType.AND, value1, value2);
          break;
        case SearchComparisonType.OUTSIDE:
          var val1 = new SearchFilter(filter.Properties,
            SearchComparisonType.LES, filter.Value1);
          var val2 = new SearchFilter(filter.Properties,
            SearchComparisonType.GRT, filter.Value2);

          filter = new SearchFilter(filter.Properties,
            SearchComparisonType.OR, val1, val2);
          break;
      }
      
      return filter;
    }

    /// <summary>
    /// Builds a nested conditional that maps each enum value to its rank when the values are
    /// ordered by EnumNames.GetName. With names Red=0, Blue=1 and Green=2, the ranks are Blue 0,
    /// Green 1, Red 2. After Reverse, the aggregate starts with Red's rank as the innermost
    /// fallback, giving x==1 ? 0 : (x==2 ? 1 : 2). Any unmatched int therefore gets the last rank.
    /// </summary>
    public static Expression<Func<TSource, int>> EnumNameOrder<TSource, TEnum>(
      Expression<Func<TSource, int>> source) where TEnum : struct
    {
      var type = typeof(TEnum);
      if (!type.IsEnum)
      {
        throw new InvalidOperationException();
      }

      return Expression.Lambda<Func<TSource, int>>(
        type.GetEnumValues().Cast<Enum>().ToArray().OrderBy(value =>
          EnumNames.GetName(value), StringComparer.CurrentCultureIgnoreCase)
          .Select((value, ordinal) => new
          {
            value, ordinal
          }).Reverse()
          .Aggregate(default(Expression),
            (next, item) =>
              next != null ? Expression.Condition(Expression.Equal(
                source.Body, Expression.Convert(Expression.Constant(item.value),
                  typeof(int))), Expression.Constant(item.ordinal), next) :
                Expression.Constant(item.ordinal)),
        source.Parameters[0]);
    }

    /// <summary>
    /// Works like the int overload but compares against int? constants; a null source matches no
    /// value and falls through to the last rank.
    /// </summary>
    public static Expression<Func<TSource, int>> EnumNameOrder<TSource, TEnum>(
      Expression<Func<TSource, int?>> source) where TEnum : struct
    {
      var type = typeof(TEnum);
      if (!type.IsEnum)
      {
        throw new InvalidOperationException();
      }

      return Expression.Lambda<Func<TSource, int>>(
        type.GetEnumValues().Cast<Enum>().ToArray().OrderBy(value =>
          EnumNames.GetName(value)).Select((value, ordinal) => new
          {
            value, ordinal
          }).Reverse()
          .Aggregate(default(Expression),
            (next, item) =>
              next != null ? Expression.Condition(Expression.Equal(
                source.Body, Expression.Convert(Expression.Constant(item.value),
                  typeof(int?))), Expression.Constant(item.ordinal), next) :
                Expression.Constant(item.ordinal)),
        source.Parameters[0]);
    }

    /// <summary>
    /// A null sort returns the query unchanged; the path is read with ?. before the null check so
    /// that line cannot throw. Every numeric type is sorted as double, or double? when nullable, so
    /// one key type serves all of them. For example, a short 5 sorts as 5.0.
    /// </summary>
    public static IQueryable<T> ApplySorting<T>(IQueryable<T> query,
      SortItem sort, bool isFirstSort) where T : class
    {
      var path = sort?.PropertyType.EntityPath();
      if (sort != null)
      {
        var parameter = Expression.Parameter(typeof(T), "table");
        if (parameter != null)
        {
          var property = GetEntityPropertyAsExpression(parameter, path);
          if (property != null)
          {
            var propertyType = property.Type;
            var isNullable = property.Type.IsNullableValueType();
            if (isNullable)
            {
              propertyType = Nullable.GetUnderlyingType(propertyType);
            }

            // A custom order is used only when it is exactly an Expression<Func<T, int>>; anything
            // else falls through to the type checks.
            if (sort.CustomEnumOrder is Expression<Func<T, int>> expression)
            {
              query = ApplySortOrder(query, sort.OrderBy, isFirstSort, expression);
            }
            else if (propertyType == typeof(int) || propertyType == typeof(double)
              || propertyType == typeof(decimal) || propertyType == typeof(float)
              || propertyType == typeof(short) || propertyType == typeof(uint)
              || propertyType == typeof(long) || propertyType == typeof(ulong))
            {
              if (isNullable)
              {
                query = ApplySortOrder(query, sort.OrderBy, isFirstSort,
                  Expression.Lambda<Func<T, double?>>(
                    Expression.Convert(property, typeof(double?)), parameter));
              }
              else
              {
                query = ApplySortOrder(query, sort.OrderBy, isFirstSort,
                  Expression.Lambda<Func<T, double>>(
                    Expression.Convert(property, typeof(double)), parameter));
              }
            }
            else if (property.Type == typeof(DateTime?))
            {
              query = ApplySortOrder(query, sort.OrderBy, isFirstSort,
                Expression.Lambda<Func<T, DateTime?>>(
                  Expression.Convert(property, typeof(DateTime?)), parameter));
            }
            else if (property.Type == typeof(DateTime))
            {
              query = ApplySortOrder(query, sort.OrderBy, isFirstSort,
                Expression.Lambda<Func<T, DateTime>>(
                  Expression.Convert(property, typeof(DateTime)), parameter));
            }
            else if (property.Type == typeof(DateTimeOffset?))
            {
              query = ApplySortOrder(query, sort.OrderBy, isFirstSort,
                Expression.Lambda<Func<T, DateTimeOffset?>>(
                  Expression.Convert(property, typeof(DateTimeOffset?)), parameter));
            }
            else if (property.Type == typeof(DateTimeOffset))
            {
              query = ApplySortOrder(query, sort.OrderBy, isFirstSort,
                Expression.Lambda<Func<T, DateTimeOffset>>(
                  Expression.Convert(property, typeof(DateTimeOffset)), parameter));
            }
            else
            {
              // The key keeps the property's own type: Entity Framework cannot cast a value type
              // to object.
              query = (IQueryable<T>) typeof(SearchUtils)
                .GetMethod(nameof(ApplySortOrder), BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(typeof(T), property.Type)
                .Invoke(null, new object[] { query, sort.OrderBy, isFirstSort, Expression.Lambda(property, parameter) });
            }
          }
        }
      }

      return query;
    }

    /// <summary>
    /// Ascending or descending ordering goes through OrderBy when isFirstSort is true and through
    /// ThenBy otherwise. ThenBy needs an ordered query, so a later key on a query that is not
    /// IOrderedQueryable leaves it unchanged. Any other OrderByType also leaves it unchanged.
    /// </summary>
    private static IQueryable<T> ApplySortOrder<T, TKey>(IQueryable<T> query,
      OrderByType order, bool isFirstSort, Expression<Func<T, TKey>> expression)
    {
      switch (order)
      {
        case OrderByType.Ascending:
          if (isFirstSort)
          {
            query = query.OrderBy(expression);
          }
          else if (query is IOrderedQueryable<T> queryAsOrderedQuery)
          {
            query = queryAsOrderedQuery.ThenBy(expression);
          }

          break;
        case OrderByType.Descending:
          if (isFirstSort)
          {
            query = query.OrderByDescending(expression);
          }
          else if (query is IOrderedQueryable<T> queryAsOrderedQuery)
          {
            query = queryAsOrderedQuery.ThenByDescending(expression);
          }

          break;
      }

      return query;
    }

    /// <summary>
    /// For the path "Customer.Address.City" this builds table.Customer.Address.City, skipping empty
    /// segments such as those in "a..b". A null or empty path leaves the bare parameter, which is
    /// not a MemberExpression, so the result is null and callers build no filter or sort. A segment
    /// naming no member makes Expression.Property throw.
    /// </summary>
    public static MemberExpression GetEntityPropertyAsExpression(
      Expression param, string entityPath)
    {
      Expression res = param;

      if (!string.IsNullOrEmpty(entityPath))
      {
        var entities = entityPath.Split('.');
        foreach (var entity in entities)
        {
          if (!string.IsNullOrEmpty(entity))
          {
            res = Expression.Property(res, entity);
          }
        }
      }

      return res as MemberExpression;
    }

    /// <summary>
    /// For the path "Customer.Address.City" this builds table.Customer != null &amp;&amp;
    /// table.Customer.Address != null, skipping the last segment and any value-type segments. A
    /// single-segment path gives null.
    /// </summary>
    private static Expression GetNullCheckEntityPathAsExpression(
      Expression param, string entityPath)
    {
      Expression result = null;
      Expression res = param;

      if (!string.IsNullOrEmpty(entityPath))
      {
        var entities = entityPath.Split('.');
        if (entities != null && entities.Length > 0)
        {
          for (int x = 0; x < entities.Length - 1; x++)
          {
            var entity = entities[x];
            if (!string.IsNullOrEmpty(entity))
            {
              res = Expression.Property(res, entity);
              if (res != null && res.Type != null && !res.Type.IsValueType)
              {
                if (result != null)
                {
                  result = Expression.AndAlso(result,
                    Expression.NotEqual(res, Expression.Constant(null)));
                }
                else
                {
                  result = Expression.NotEqual(res, Expression.Constant(null));
                }
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns a constant for the value, coerced where a branch applies to the property's
    /// underlying type: the nullable's inner type, or the element type for a generic type. A value
    /// already of either type is returned as is.
    /// </summary>
    private static Expression ConvertToType(Type type, object value)
    {
      var valueType = type;
      var isNullable = type.IsNullableValueType();
      if (isNullable)
      {
        valueType = Nullable.GetUnderlyingType(type);
      }
      else if (type.IsGenericType)
      {
        valueType = type.GetEnumerableGenericType();
      }

      var currentType = value?.GetType();
      if (currentType == type || currentType == valueType)
      {
        return Expression.Constant(value);
      }

      if (value == null)
      {
        // A null value for a nullable or reference type stays null, except for strings, where it
        // becomes "". A non-nullable value type gets its default, so int gets 0.
        if (isNullable || !type.IsValueType)
        {
          if (type == typeof(string))
          {
            value = string.Empty;
          }
        }
        else
        {
          value = Activator.CreateInstance(type);
        }

        // The explicit type keeps the constant typed as the property, for example null typed as
        // int?.
        return Expression.Constant(value, type);
      }

      if (valueType == typeof(bool))
      {
        if (value is string boolString)
        {
          value = bool.TryParse(boolString, out var boolValue)
            ? boolValue
            : value;
        }
      }
      else if (valueType == typeof(int))
      {
        // An unparseable string becomes 0, and a double is truncated, so 3.9 gives 3.
        if (value is string strValue)
        {
          value = int.TryParse(strValue, out var intValue)
            ? intValue
            : 0;
        }
        else if (value is double ddValue)
        {
          value = (int) ddValue;
        }
        else
        {
          value = Convert.ToInt32(value);
        }
      }
      else if (valueType == typeof(short))
      {
        if (value is string sValue)
        {
          value = short.TryParse(sValue, out var ddValue)
            ? ddValue
            : (short) 0;
        }
        else if (value is double ddValue)
        {
          value = (short) ddValue;
        }
        else
        {
          value = Convert.ToInt16(value);
        }
      }
      else if (valueType == typeof(DateTime))
      {
        if (value is string dateString)
        {
          // An unparseable string or any other type becomes DateTime.Now, so the filter compares
          // against the current time.
          value = DateTime.TryParse(dateString, out var dateValue)
            ? dateValue
            : DateTime.Now;
        }
        else if (value is DateTimeOffset dtoValue)
        {
          value = dtoValue.DateTime;
        }
        else
        {
          value = DateTime.Now;
        }
      }
      else if (valueType == typeof(DateTimeOffset))
      {
        if (value is string dateString)
        {
          // An unparseable string stays a string here, unlike the DateTime branch.
          value = DateTimeOffset.TryParse(dateString, out var dateValue)
            ? dateValue
            : value;
        }
        else if (value is DateTime dtValue)
        {
          value = new DateTimeOffset(dtValue);
        }
        else if (!(value is DateTimeOffset))
        {
          value = DateTimeOffset.Now;
        }
      }
      else if (valueType == typeof(double) || valueType == typeof(decimal))
      {
        if (value is string)
        {
          // Parsing uses the invariant culture and allows only a decimal point and a leading sign,
          // so "1,5" stays a string.
          value = double.TryParse(value.ToString(),
            System.Globalization.NumberStyles.AllowDecimalPoint |
            System.Globalization.NumberStyles.AllowLeadingSign,
            System.Globalization.NumberFormatInfo.InvariantInfo,
            out double number)
            ? number
            : value;
        }
        else if (value is decimal dcmValue)
        {
          value = (double) dcmValue;
        }
        else if (value is ValueType)
        {
          try
          {
            // Numeric value types are converted to double; other value types keep their original
            // value.
            value = Convert.ToDouble(value);
          }
          catch
          {
            // ignored
          }
        }
        else
        {
          // A reference type other than string becomes the int 0.
          value = 0;
        }

        // Decimal targets go through double and back, so "12.5" becomes 12.5m.
        if (valueType == typeof(decimal) && value is double dblValue)
        {
          value = (decimal) dblValue;
        }
      }
      else if (valueType == typeof(string))
      {
        // Any other value for a string property uses ToString, so 42 becomes "42".
        value = value.ToString();
      }

      // For types with no branch, such as enums or long, the constant keeps the value's runtime
      // type.
      return Expression.Constant(value);
    }

    /// <summary>
    /// Rebinds parameters of a caller-supplied lambda to the shared query parameter. Any parameter
    /// whose type equals the shared parameter's type is replaced. Parameters of other types, such
    /// as an inner Any lambda over a different element type, are left untouched.
    /// </summary>
    private class SearchParameterVisitor : DynamicExpressionVisitor
    {
      private readonly ParameterExpression _commonParameter;

      public SearchParameterVisitor(ParameterExpression parameter)
      {
        _commonParameter = parameter;
      }

      protected override Expression VisitParameter(ParameterExpression node)
      {
        if (node.Type == _commonParameter.Type)
        {
          return _commonParameter;
        }

        return node;
      }
    }
  }
}
