/*
 * Search filter for one entity type. It keeps separate predicate lists for the entity itself, for
 * linked entities and for linked history entities.
 */
using System;
using System.Collections.Generic;

namespace Business.Contract.Service.Search
{
    public interface ISearchFilter<TEntity>
    {
        Type EntityType { get; }
        IEnumerable<IAttributeFilter<TEntity>> AttributeFilters { get; }
        /// <summary>
        /// Untyped lists, since each linked filter reports its own LinkedEntityType.
        /// </summary>
        IEnumerable<ILinkedEntityAttributeFilter> LinkedEntityAttributeFilters { get; }
        IEnumerable<ILinkedEntityAttributeFilter> LinkedHistoryEntityAttributeFilters { get; }
    }
}
