/*
 * Search filter that adds field data conditions to the attribute and linked filters. Unary empty
 * checks and predicate conditions are kept in two lists.
 */
using System.Collections.Generic;

namespace Business.Contract.Service.Search
{
    public interface ISearchWithFieldFilter<TEntity> : ISearchFilter<TEntity>
    {
        IEnumerable<IUnaryFieldDataConditionFilter> UnaryFieldDataConditionFilters { get; }
        IEnumerable<IPredicateFieldDataConditionFilter> PredicateFieldDataConditionFilters { get; }
    }
}
