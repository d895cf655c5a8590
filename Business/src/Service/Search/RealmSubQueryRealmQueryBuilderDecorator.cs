/*
 * Narrows a Realm search by running registered sub-query handlers before the main query is built.
 * Each handler gets working copies of the caller's filter lists and the ids matched so far. It may
 * rewrite those lists, and it returns its own id set or null. The non-null sets are intersected.
 * The edited lists are wrapped in a new filter and passed to the query builder. Surviving ids are
 * then applied as an extra Contains predicate inside the Realm query, or, for large sets, by
 * filtering the loaded results in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Model;
using Business.Contract.Service.Search;
using Business.Service.Search.Query;
using Common.Extension;
using Realms;

namespace Business.Service.Search
{
    internal class RealmSubQueryRealmQueryBuilderDecorator<TRealmEntity, TEntity>
        where TRealmEntity : class, IRealmObject
        where TEntity : IEntity
    {
        /// <summary>
        /// A handler receives the working filter lists, which it may edit, and the ids matched by
        /// earlier handlers, which is null until some handler has returned a set. Returning null
        /// adds no id constraint. Returning an empty set ends the search with no results.
        /// </summary>
        public delegate HashSet<string> SubQueryHandler(
            IList<IAttributeFilter<TEntity>> attributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedEntityAttributeFilters,
            IList<ILinkedEntityAttributeFilter> linkedHistoryEntityAttributeFilters,
            IList<IUnaryFieldDataConditionFilter> unaryFieldDataConditionFilters,
            IList<IPredicateFieldDataConditionFilter> predicateFieldDataConditionFilters,
            HashSet<string> matchingIds);

        /// <summary>
        /// Maps a TEntity to its id; it is invoked inside the Contains predicate that is added to
        /// the attribute filters when the id set is small.
        /// </summary>
        private readonly Expression<Func<TEntity, string>> _entityIdExpressionProvider;
        /// <summary>
        /// Compiled and run on each loaded Realm object when the id set is too large to go into the
        /// where clause.
        /// </summary>
        private readonly Expression<Func<TRealmEntity, string>> _realmEntiryIdExpressionProvider;
        /// <summary>
        /// Id sets with fewer elements than this go into the query itself; at or above it (200 by
        /// default) the filtering happens in memory.
        /// </summary>
        private readonly int _idAsWhereClauseCountMaxThreshold;

        private readonly List<SubQueryHandler> _subQueryHandlers;

        public RealmSubQueryRealmQueryBuilderDecorator(
            Expression<Func<TEntity, string>> entityIdExpressionProvider,
            Expression<Func<TRealmEntity, string>> realmEntiryIdExpressionProvider,
            int idAsWhereClauseCountMaxThreshold = 200)
        {
            entityIdExpressionProvider.AssertNotNull(nameof(entityIdExpressionProvider));
            realmEntiryIdExpressionProvider.AssertNotNull(nameof(realmEntiryIdExpressionProvider));

            _entityIdExpressionProvider = entityIdExpressionProvider;
            _realmEntiryIdExpressionProvider = realmEntiryIdExpressionProvider;
            _idAsWhereClauseCountMaxThreshold = idAsWhereClauseCountMaxThreshold;

            _subQueryHandlers = new List<SubQueryHandler>();
        }

        /// <summary>
        /// Handlers run in registration order, and each later handler sees the filter lists and id
        /// set left by the earlier ones.
        /// </summary>
        public void RegisterSubQueryHandler(SubQueryHandler subQueryHandler)
        {
            subQueryHandler.AssertNotNull(nameof(subQueryHandler));

            _subQueryHandlers.Add(subQueryHandler);
        }

        public IQueryable<TRealmEntity> Decorate(
            RealmQueryBuilder<TRealmEntity, TEntity> queryBuilder,
            Contract.Service.Search.ISearchWithFieldFilter<TEntity> filter)
        {
            // With no handlers the original filter is built unchanged, so no copy or cast is
            // needed.
            if (!_subQueryHandlers.Any())
            {
                return queryBuilder.Build(filter);
            }

            // The filter must also implement ISearchFilter<TEntity>; otherwise the cast yields
            // null and reading these properties throws.
            var filters = (filter as ISearchFilter<TEntity>).AttributeFilters;
            var linkedEntityFilters = (filter as ISearchFilter<TEntity>).LinkedEntityAttributeFilters;
            var linkedHistoryEntityFilters = (filter as ISearchFilter<TEntity>).LinkedHistoryEntityAttributeFilters;
            var unaryFieldFilters = filter.UnaryFieldDataConditionFilters;
            var predicateFieldFilters = filter.PredicateFieldDataConditionFilters;

            // Working on copies lets handlers add or remove filters without altering the caller's
            // filter object.
            var newFilters = new List<IAttributeFilter<TEntity>>(filters);
            var newLinkedEntityFilters = new List<ILinkedEntityAttributeFilter>(linkedEntityFilters);
            var newLinkedHistoryEntityFilters = new List<ILinkedEntityAttributeFilter>(linkedHistoryEntityFilters);
            var newUnaryFieldFilters = new List<IUnaryFieldDataConditionFilter>(unaryFieldFilters);
            var newPredicateFieldFilters = new List<IPredicateFieldDataConditionFilter>(predicateFieldFilters);

            HashSet<string> matchingAllSubqueriesEntityIds = null;

            foreach (var subQueryHandler in _subQueryHandlers)
            {
                // Once the intersection is empty, no later handler can bring results back, so the
                // loop stops early.
                if (matchingAllSubqueriesEntityIds != null
                    && !matchingAllSubqueriesEntityIds.Any())
                {
                    break;
                }

                var matchingSingleSubqueryEntityIds =
                    subQueryHandler(
                        newFilters,
                        newLinkedEntityFilters,
                        newLinkedHistoryEntityFilters,
                        newUnaryFieldFilters,
                        newPredicateFieldFilters,
                        matchingAllSubqueriesEntityIds);
                if (matchingSingleSubqueryEntityIds != null)
                {
                    if (matchingAllSubqueriesEntityIds == null)
                    {
                        // The first non-null set is kept by reference, and later intersections
                        // change it in place, so the set that handler returned is modified too.
                        // Example: {a,b,c} followed by {b,c,d} leaves {b,c}.
                        matchingAllSubqueriesEntityIds = matchingSingleSubqueryEntityIds;
                    }
                    else
                    {
                        matchingAllSubqueriesEntityIds.IntersectWith(matchingSingleSubqueryEntityIds);
                    }
                }
            }

            // The built filter carries the edited copies of every filter list.
            var tempFilter = new StaticFilter<TEntity>
            {
                AttributeFilters = newFilters,
                LinkedEntityAttributeFilters = newLinkedEntityFilters,
                LinkedHistoryEntityAttributeFilters = newLinkedHistoryEntityFilters,
                PredicateFieldDataConditionFilters = newPredicateFieldFilters,
                UnaryFieldDataConditionFilters = newUnaryFieldFilters
            };

            // No handler constrained the ids, so only the edited filter lists apply.
            if (matchingAllSubqueriesEntityIds == null)
            {
                return queryBuilder.Build(tempFilter);
            }

            // An empty intersection means nothing can match, so the builder is skipped entirely.
            if (!matchingAllSubqueriesEntityIds.Any())
            {
                return Enumerable.Empty<TRealmEntity>().AsQueryable();
            }

            // Realm has a limit https://github.com/realm/realm-core/issues/5713
            if (matchingAllSubqueriesEntityIds.Count < _idAsWhereClauseCountMaxThreshold)
            {
                // Builds entity => Contains(ids, id(entity)) and appends it to newFilters.
                // tempFilter holds the same list instance, so this predicate is included in the
                // build below. Example: 150 ids with the default threshold take this path.
                var entityParameter = Expression.Parameter(typeof(TEntity), "entity");

                newFilters.Add(
                    new AttributeFilter<TEntity>(
                        Expression.Lambda<System.Func<TEntity, bool>>(
                            Expression.Call(
                                typeof(Enumerable).GetMethods().First(m => m.Name == "Contains" && m.GetParameters().Count() == 2).MakeGenericMethod(typeof(string)),
                                Expression.Constant(matchingAllSubqueriesEntityIds),
                                Expression.Invoke(
                                    _entityIdExpressionProvider,
                                    entityParameter
                                )
                            ),
                            entityParameter)));

                return queryBuilder.Build(tempFilter);
            }
            else
            {
                // Example: 500 ids take this path. The whole query result is loaded with ToList
                // and checked against the set, so the returned IQueryable is over an in-memory
                // list rather than a live Realm query.
                var idProvider = _realmEntiryIdExpressionProvider.Compile();

                return queryBuilder.Build(tempFilter)
                    .ToList()
                    .Where(e => matchingAllSubqueriesEntityIds.Contains(idProvider(e)))
                    .AsQueryable();
            }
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
        /// A minimal filter holding the edited lists; its setters let the decorator assign the
        /// copied lists directly.
        /// </summary>
        private class StaticFilter<T> : Contract.Service.Search.ISearchWithFieldFilter<T>, Contract.Service.Search.ISearchFilter<T>
        {
            public IEnumerable<IUnaryFieldDataConditionFilter> UnaryFieldDataConditionFilters { get; set; }

            public IEnumerable<IPredicateFieldDataConditionFilter> PredicateFieldDataConditionFilters { get; set; }

            public Type EntityType => typeof(T);

            public IEnumerable<IAttributeFilter<T>> AttributeFilters { get; set; }

            public IEnumerable<ILinkedEntityAttributeFilter> LinkedEntityAttributeFilters { get; set; }

            public IEnumerable<ILinkedEntityAttributeFilter> LinkedHistoryEntityAttributeFilters { get; set; }
        }
    }
}
