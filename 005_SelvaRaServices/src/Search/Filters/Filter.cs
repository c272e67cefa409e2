/*
 * Base class for every filter: it keeps the Continuation that CombineFilters uses to join this
 * filter to the one before it.
 */
using SelvaRa.Objects.Data.Search.Constants;
using SelvaRa.Objects.Search.Filters;
using System.Linq.Expressions;

namespace SelvaRa.Services.Search.Filters
{
    public abstract class Filter<T> : IQueryableFilter<T>
    {
        public Filter(OperatorType continuation)
        {
            Continuation = continuation;
        }

        public OperatorType Continuation { get; }

        public abstract Expression GetFilterExpression(ParameterExpression parameter);
    }
}
