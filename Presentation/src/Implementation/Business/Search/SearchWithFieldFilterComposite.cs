/*
 * Merges several field filter searches for the same entity type into one by concatenating each of
 * their five filter lists in the order the searches are given. The merge runs once in the
 * constructor, so the composite holds lists built at construction and later changes to the source
 * searches do not reach it. Its entity type comes from the type argument, not from the parts.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Service.Search;
using Common.Extension;

namespace Presentation.Implementation.Business.Search
{
    /// <summary>
    ///     Represents the composition of different <see cref="ISearchWithFieldFilter" />.
    /// </summary>
    /// <typeparam name="TEntity">The type of the entity this search definition is associated to.</typeparam>
    internal class SearchWithFieldFilterComposite<TEntity> : ISearchWithFieldFilter<TEntity>
    {
        /// <summary>
        /// params on IEnumerable lets callers pass searches as separate arguments or as one
        /// sequence, which is enumerated once.
        /// </summary>
        public SearchWithFieldFilterComposite(params IEnumerable<ISearchWithFieldFilter<TEntity>> searchWithFieldFilters)
        {
            // A null sequence is rejected; a null item in it, or a null filter list on an item,
            // fails inside the loop instead.
            searchWithFieldFilters.AssertNotNull(nameof(searchWithFieldFilters));

            // With no searches given, every list stays empty.
            var unaryFieldDataConditionFilters = new List<IUnaryFieldDataConditionFilter>();
            var predicateFieldDataConditionFilters = new List<IPredicateFieldDataConditionFilter>();
            var attributeFilters = new List<IAttributeFilter<TEntity>>();
            var linkedEntityAttributeFilters = new List<ILinkedEntityAttributeFilter>();
            var linkedHistoryEntityAttributeFilters = new List<ILinkedEntityAttributeFilter>();

            // Nothing is deduplicated: two searches with two and three attribute filters give
            // five, even if some are the same filter.
            foreach (var searchWithFieldFilterItem in searchWithFieldFilters)
            {
                unaryFieldDataConditionFilters.AddRange(searchWithFieldFilterItem.UnaryFieldDataConditionFilters);
                predicateFieldDataConditionFilters.AddRange(searchWithFieldFilterItem.PredicateFieldDataConditionFilters);
                attributeFilters.AddRange(searchWithFieldFilterItem.AttributeFilters);
                linkedEntityAttributeFilters.AddRange(searchWithFieldFilterItem.LinkedEntityAttributeFilters);
                // History filters go into their own list, apart from the linked entity filters,
                // though both hold the same filter type.
                linkedHistoryEntityAttributeFilters.AddRange(searchWithFieldFilterItem.
                                                             LinkedHistoryEntityAttributeFilters);
            }

            // The lists are exposed only as IEnumerable, so callers get no add or remove methods
            // without a cast.
            UnaryFieldDataConditionFilters = unaryFieldDataConditionFilters;
            PredicateFieldDataConditionFilters = predicateFieldDataConditionFilters;
            AttributeFilters = attributeFilters;
            LinkedEntityAttributeFilters = linkedEntityAttributeFilters;
            LinkedHistoryEntityAttributeFilters = linkedHistoryEntityAttributeFilters;
        }

        /// <inheritdoc />
        public Type EntityType => typeof(TEntity);

        /// <inheritdoc />
        public IEnumerable<IUnaryFieldDataConditionFilter> UnaryFieldDataConditionFilters { get; }

        /// <inheritdoc />
        public IEnumerable<IPredicateFieldDataConditionFilter> PredicateFieldDataConditionFilters { get; }

        /// <inheritdoc />
        public IEnumerable<IAttributeFilter<TEntity>> AttributeFilters { get; }

        /// <inheritdoc cref="ISearchWithFieldFilter.LinkedEntityAttributeFilters"/>
        public IEnumerable<ILinkedEntityAttributeFilter> LinkedEntityAttributeFilters { get; }

        /// <summary>
        ///     List of filters to be applied on <see cref="ILinkedHistoryEntityAttribute" />.
        /// </summary>
        public IEnumerable<ILinkedEntityAttributeFilter> LinkedHistoryEntityAttributeFilters { get; }
    }
}
