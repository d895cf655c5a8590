/*
 * Filter holding a predicate over the entity as an expression tree.
 */
using System;
using System.Linq.Expressions;

namespace Business.Contract.Service.Search
{
    public interface IAttributeFilter<TEntity>
    {
        Expression<Func<TEntity, bool>> PredicateExpression { get; }
    }
}
