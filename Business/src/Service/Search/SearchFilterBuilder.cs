/*
 * Collects attribute predicates on the entity, plus predicates on linked and linked-history entity
 * types, and then packs them into a read-only search filter. Each Add call appends to its own list
 * and returns the same builder for chaining. Build copies all three lists, so filters added
 * afterwards do not change filters already built, and the builder can be reused.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Business.Contract.Service.Search;
using Realms;

namespace Business.Service.Search
{
    public class SearchFilterBuilder<TEntity> : ISearchFilterBuilder<TEntity>
    {
        private readonly IList<IAttributeFilter<TEntity>> _attributeFilters;
        private readonly IList<ILinkedEntityAttributeFilter> _linkedAttributeFilters;
        private readonly IList<ILinkedEntityAttributeFilter> _linkedHistoryAttributeFilters;

        public SearchFilterBuilder()
        {
            _attributeFilters = new List<IAttributeFilter<TEntity>>();
            _linkedAttributeFilters = new List<ILinkedEntityAttributeFilter>();
            _linkedHistoryAttributeFilters = new List<ILinkedEntityAttributeFilter>();
        }

        /// <summary>
        /// Appends to the entity's own attribute filters in call order; repeated calls add further
        /// entries and never replace earlier ones.
        /// </summary>
        public ISearchFilterBuilder<TEntity> AddAttributeFilter(Expression<Func<TEntity, bool>> predicateExpression)
        {
            _attributeFilters.Add(new AttributeFilter<TEntity>(predicateExpression));

            return this;
        }

        /// <summary>
        /// Stores the predicate together with its type TLinkedEntity, so consumers can tell which
        /// related entity it targets.
        /// </summary>
        public ISearchFilterBuilder<TEntity> AddLinkedEntityAttributeFilter<TLinkedEntity>(Expression<Func<TLinkedEntity, bool>> predicate)
        {
            _linkedAttributeFilters.Add(new LinkedEntityAttributeFilter<TLinkedEntity>(predicate));

            return this;
        }

        /// <summary>
        /// Uses the same wrapper as linked filters but a separate list, so the two kinds stay apart
        /// in the built filter.
        /// </summary>
        public ISearchFilterBuilder<TEntity> AddLinkedHistoryEntityAttributeFilter<TLinkedHistoryEntity>(Expression<Func<TLinkedHistoryEntity, bool>> predicate)
        {
            _linkedHistoryAttributeFilters.Add(new LinkedEntityAttributeFilter<TLinkedHistoryEntity>(predicate));

            return this;
        }

        /// <summary>
        /// New list instances are passed in, so the returned filter is not affected by later Add
        /// calls.
        /// </summary>
        public ISearchFilter<TEntity> Build()
        {
            return new Filter<TEntity>(
                typeof(TEntity),
                new List<IAttributeFilter<TEntity>>(_attributeFilters),
                new List<ILinkedEntityAttributeFilter>(_linkedAttributeFilters),
                new List<ILinkedEntityAttributeFilter>(_linkedHistoryAttributeFilters));
        }

        private class AttributeFilter<T> : IAttributeFilter<T>
        {
            public AttributeFilter(System.Linq.Expressions.Expression<System.Func<T, bool>> predicateExpression)
            {
                PredicateExpression = predicateExpression;
            }

            public System.Linq.Expressions.Expression<System.Func<T, bool>> PredicateExpression { get; }
        }

        /// <summary>
        /// Keeps the typed predicate and also exposes it untyped through
        /// GenericPredicateExpression, which lets filters for different linked types share one
        /// list.
        /// </summary>
        private class LinkedEntityAttributeFilter<T> : ILinkedEntityAttributeFilter<T>
        {
            public LinkedEntityAttributeFilter(System.Linq.Expressions.Expression<System.Func<T, bool>> predicateExpression)
            {
                PredicateExpression = predicateExpression;
            }

            public Type LinkedEntityType { get; } = typeof(T);

            public System.Linq.Expressions.Expression<System.Func<T, bool>> PredicateExpression { get; }

            #region ILinkedEntityAttributeFilter

            public System.Linq.Expressions.Expression GenericPredicateExpression => PredicateExpression;

            #endregion
        }

        private class Filter<T> : ISearchFilter<T>
        {
            public Filter(
                Type entityType,
                IEnumerable<IAttributeFilter<T>> attributeFilters,
                IEnumerable<ILinkedEntityAttributeFilter> linkedEntityAttributeFilters,
                IEnumerable<ILinkedEntityAttributeFilter> linkedHistoryEntityAttributeFilters)
            {
                EntityType = entityType;
                // Taken from the type's short name, without its namespace.
                EntityName = EntityType.Name;

                AttributeFilters = attributeFilters;
                LinkedEntityAttributeFilters = linkedEntityAttributeFilters;
                LinkedHistoryEntityAttributeFilters = linkedHistoryEntityAttributeFilters;
            }

            public Type EntityType { get; }

            public string EntityName { get; }

            public IEnumerable<IAttributeFilter<T>> AttributeFilters { get; }

            public IEnumerable<ILinkedEntityAttributeFilter> LinkedEntityAttributeFilters { get; }

            public IEnumerable<ILinkedEntityAttributeFilter> LinkedHistoryEntityAttributeFilters { get; }
        }
    }
}
