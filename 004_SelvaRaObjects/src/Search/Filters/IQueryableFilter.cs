using SelvaRa.Objects.Data.Search.Constants;
using System.Linq.Expressions;

namespace SelvaRa.Objects.Search.Filters
{
    /// <summary>
    /// A generic filter object.
    /// </summary>
    public interface IQueryableFilter<T>
    {
        /// <summary>
        /// Builds the condition against the given parameter, so several filters can share one
        /// lambda.
        /// </summary>
        Expression GetFilterExpression(ParameterExpression parameter);

        /// <summary>
        /// Comparison to use when using multiple filters.
        /// </summary>
        OperatorType Continuation { get; }
    }
}
