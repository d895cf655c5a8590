/*
 * Turns a search filter over an abstraction entity type into a Realm query over the stored entity
 * type. Build ANDs the attribute predicates and maps them to the Realm type with the visitor
 * registered for TEntity. It then ANDs each linked-entity predicate after passing it through that
 * linked type's abstraction visitor and then its attached-property visitor. The combined LINQ
 * expression is rendered as a Realm filter string by RealmLinqToFilterQueryTranslator and applied
 * to all objects of TRealmEntity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Extension;
using Common.Query;
using Data.RealmDatabase.Query;
using Realms;

namespace Business.Service.Search.Query
{
    internal class RealmQueryBuilder<TRealmEntity, TEntity>
        where TRealmEntity : class, IRealmObject
    {
        private readonly ILogger _logger;
        private readonly Realm _realm;
        /// <summary>
        /// Both registries are keyed by abstraction type; the first maps abstraction predicates
        /// onto Realm types, the second rebinds linked-type predicates onto TRealmEntity.
        /// </summary>
        private readonly IDictionary<Type, ExpressionVisitor> _abstractionMappingRegistry;
        private readonly IDictionary<Type, ExpressionVisitor> _attachedPropertyMappingRegistry;

        public RealmQueryBuilder(
            ILogger logger,
            Realm realm,
            IDictionary<Type, ExpressionVisitor> abstractionMappingRegistry,
            IDictionary<Type, ExpressionVisitor> attachedPropertyMappingRegistry)
        {
            logger.AssertNotNull(nameof(logger));
            realm.AssertNotNull(nameof(realm));
            abstractionMappingRegistry.AssertNotNull(nameof(abstractionMappingRegistry));
            attachedPropertyMappingRegistry.AssertNotNull(nameof(attachedPropertyMappingRegistry));

            _logger = logger;
            _realm = realm;
            _abstractionMappingRegistry = abstractionMappingRegistry;
            _attachedPropertyMappingRegistry = attachedPropertyMappingRegistry;
        }

        public IQueryable<TRealmEntity> Build(ISearchFilter<TEntity> filter)
        {
            var realmQuery = _realm.All<TRealmEntity>();

            // Build reads only these two collections of the filter. Without either one, every
            // object is returned and no registry lookup or translation happens.
            if (!filter.AttributeFilters.Any() && !filter.LinkedEntityAttributeFilters.Any())
            {
                return realmQuery;
            }

            // Build an abstraction expression using the attribute predicates.
            Expression<Func<TEntity, bool>> mainExpression = PredicateBuilder.True<TEntity>();
            // Seeding with PredicateBuilder.True lets the loop AND every predicate the same way;
            // when only linked filters exist, the seed alone is translated.
            foreach (var attributeFilter in filter.AttributeFilters)
            {
                mainExpression = PredicateBuilder.And(
                    mainExpression,
                    attributeFilter.PredicateExpression);
            }

            _logger.Trace($"Query abstraction expression --> [{mainExpression.ToString()}]");

            // Translate the abstraction expression into a linq expression directed to the realm database.
            Expression realmExpression = TranslateToRealmLinq(mainExpression);

            // Add to the linq expression the linked entity predicates.
            foreach (var linkedEntityAttributeFilter in filter.LinkedEntityAttributeFilters)
            {
                var linkedEntityType = linkedEntityAttributeFilter.LinkedEntityType;

                // A linked type needs both an attached-property visitor and an abstraction
                // visitor; a missing one throws before any query runs.
                if (!_attachedPropertyMappingRegistry.TryGetValue(linkedEntityType, out var attachedPropertyVisitor))
                {
                    throw new Exception($"Filter with linked Entity type [{linkedEntityType}] is not supported");
                }

                if (!_abstractionMappingRegistry.TryGetValue(linkedEntityType, out var abstractionMappingVisitor))
                {
                    throw new Exception($"Entity type [{linkedEntityType}] has no converter defined");
                }

                // Order matters: the abstraction visitor first maps the linked predicate onto its
                // Realm type, then the attached-property visitor rebinds it to TRealmEntity.
                var linkedRealmEntityExpression = abstractionMappingVisitor
                    .Visit(linkedEntityAttributeFilter.GenericPredicateExpression);
                var expression = attachedPropertyVisitor.Visit(linkedRealmEntityExpression);

                // Both casts throw InvalidCastException unless each expression is a lambda from
                // TRealmEntity to bool.
                realmExpression = PredicateBuilder.And(
                    (Expression<Func<TRealmEntity, bool>>)realmExpression,
                    (Expression<Func<TRealmEntity, bool>>)expression);
            }

            _logger.Trace($"Query Realm expression --> [{realmExpression.ToString()}]");

            // Translate the linq expression into the realm filter query as a string.
            var realmQueryString = TranslateToRealmFilter(realmExpression);

            _logger.Trace($"Query Realm DB --> [{realmQueryString}]");

            // Filter the realm query with the realm filter query.
            return realmQuery.Filter(realmQueryString);
        }

        private Expression TranslateToRealmLinq(
            Expression expression)
        {
            // The indexer throws KeyNotFoundException when no visitor is registered for TEntity.
            return _abstractionMappingRegistry[typeof(TEntity)].Visit(expression);
        }

        private string TranslateToRealmFilter(
            Expression expression)
        {
            return new RealmLinqToFilterQueryTranslator().Translate(expression);
        }
    }
}
