/*
 * Rewrites an expression tree by replacing every node that is reference-equal to one expression
 * with another, used to rebind a lambda body to the shared query parameter.
 */
using System.Linq.Expressions;

namespace SelvaRa.Services.Search.Filters
{
    internal class ReplaceExpressionVisitor : ExpressionVisitor
    {
        private readonly Expression _oldValue;
        private readonly Expression _newValue;

        public ReplaceExpressionVisitor(Expression oldValue, Expression newValue) {
            _oldValue = oldValue;
            _newValue = newValue;
        }

        public override Expression Visit(Expression node)
        {
            // The match is by reference, and the replacement is returned without visiting its
            // children.
            if (node == _oldValue)
                return _newValue;
            return base.Visit(node);
        }
    }
}
