/*
 * Nests filters as one parenthesised sub-expression. The children are folded with their own
 * continuations, and the group's Continuation joins the folded result to its siblings. An empty
 * group yields constant true.
 */
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Search.Filters;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SelvaRa.Services.Search.Filters
{
    public class FilterGroup<T> : Filter<T>
    {
        public FilterGroup(IEnumerable<IQueryableFilter<T>> filters,
            OperatorType continuation = OperatorType.AND)
            : base(continuation)
        {
            Filters = filters;
        }

        /// <summary>
        /// The continuation comes first here because a params array must be the last parameter.
        /// </summary>
        public FilterGroup(OperatorType continuation,
            params IQueryableFilter<T>[] filters)
            : this(filters, continuation)
        {
        }

        public IEnumerable<IQueryableFilter<T>> Filters { get; }

        public override Expression GetFilterExpression(ParameterExpression parameter)
        {
            return FilterUtils.CombineFilters(parameter, Filters);
        }
    }
}
