/*
 * Collects search criteria through a fluent API and turns them into a filter object. Each Add
 * method wraps its arguments in a small private holder class, appends it to one of five lists and
 * returns the builder so calls can be chained. Build copies every list into a new one and hands
 * them to Filter, which exposes them as sequences. Linked and linked-history predicates share one
 * holder class but go to separate lists. The holder records its type argument as LinkedEntityType
 * so a consumer can choose per-type handling at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Business.Contract.Service.Search;

namespace Business.Service.Search
{
    public class SearchWithFieldFilterBuilder<TEntity> : ISearchWithFieldFilterBuilder<TEntity>
    {
        /// <summary>
        /// Predicates on the main entity, kept in the order they were added.
        /// </summary>
        private readonly IList<IAttributeFilter<TEntity>> _attributeFilters;
        /// <summary>
        /// Both linked lists hold predicates over other entity types through the non-generic
        /// interface, so predicates over different types can share one list.
        /// </summary>
        private readonly IList<ILinkedEntityAttributeFilter> _linkedAttributeFilters;
        private readonly IList<ILinkedEntityAttributeFilter> _linkedHistoryAttributeFilters;
        /// <summary>
        /// Field-data conditions are split by kind: operator-only conditions here, value-predicate
        /// conditions in the next list.
        /// </summary>
        private readonly IList<IUnaryFieldDataConditionFilter> _unaryFieldDataConditionFilters;
        private readonly IList<IPredicateFieldDataConditionFilter> _predicateFieldDataConditionFilters;

        public SearchWithFieldFilterBuilder()
        {
            _attributeFilters =
                new List<IAttributeFilter<TEntity>>();
            _linkedAttributeFilters =
                new List<ILinkedEntityAttributeFilter>();
            _linkedHistoryAttributeFilters =
                new List<ILinkedEntityAttributeFilter>();
            _unaryFieldDataConditionFilters =
                new List<IUnaryFieldDataConditionFilter>();
            _predicateFieldDataConditionFilters =
                new List<IPredicateFieldDataConditionFilter>();
        }

        public ISearchWithFieldFilterBuilder<TEntity> AddAttributeFilter(
            Expression<Func<TEntity, bool>> predicateExpression)
        {
            // The predicate is stored as given; null is not rejected here.
            _attributeFilters.Add(
                new AttributeFilter<TEntity>(predicateExpression));
            return this;
        }

        /// <summary>
        /// TLinkedEntity is chosen per call, so each added predicate may target a different linked
        /// type.
        /// </summary>
        public ISearchWithFieldFilterBuilder<TEntity> AddLinkedEntityAttributeFilter<TLinkedEntity>(
            Expression<Func<TLinkedEntity, bool>> predicate)
        {
            _linkedAttributeFilters.Add(
                new LinkedEntityAttributeFilter<TLinkedEntity>(predicate));
            return this;
        }

        /// <summary>
        /// Uses the same holder class as the linked-entity filters; only the target list tells the
        /// two kinds apart.
        /// </summary>
        public ISearchWithFieldFilterBuilder<TEntity> AddLinkedHistoryEntityAttributeFilter<TLinkedHistoryEntity>(
            Expression<Func<TLinkedHistoryEntity, bool>> predicate)
        {
            _linkedHistoryAttributeFilters.Add(
                new LinkedEntityAttributeFilter<TLinkedHistoryEntity>(predicate));
            return this;
        }

        public ISearchWithFieldFilterBuilder<TEntity> AddFieldDataConditionFilter(
            FieldIdentifier fieldIdentifier,
            UnaryOperator unaryOperator)
        {
            _unaryFieldDataConditionFilters.Add(
                new UnaryFieldDataConditionFilter(fieldIdentifier, unaryOperator));
            return this;
        }

        /// <summary>
        /// The defaults store a null metadata predicate and evaluateForEmptyValue as false;
        /// interpreting them is left to whoever reads the filter.
        /// </summary>
        public ISearchWithFieldFilterBuilder<TEntity> AddFieldDataConditionFilter<TValue>(
            FieldIdentifier fieldIdentifier,
            Expression<Func<TValue, bool>> valuePredicate,
            Expression<Func<string, bool>> metaDataPredicate = null,
            bool evaluateForEmptyValue = false)
        {
            _predicateFieldDataConditionFilters.Add(
                new PredicateFieldDataConditionFilter<TValue>(
                    fieldIdentifier,
                    valuePredicate,
                    metaDataPredicate,
                    evaluateForEmptyValue));
            return this;
        }

        public ISearchWithFieldFilter<TEntity> Build()
        {
            // The copies separate the result from the builder: filters added after Build appear
            // only in later builds. The holder objects themselves are shared, not copied.
            return new Filter<TEntity>(
                typeof(TEntity),
                new List<IAttributeFilter<TEntity>>(_attributeFilters),
                new List<ILinkedEntityAttributeFilter>(_linkedAttributeFilters),
                new List<ILinkedEntityAttributeFilter>(_linkedHistoryAttributeFilters),
                new List<IUnaryFieldDataConditionFilter>(_unaryFieldDataConditionFilters),
                new List<IPredicateFieldDataConditionFilter>(_predicateFieldDataConditionFilters));
        }

        /// <summary>
        /// Holds one main-entity predicate.
        /// </summary>
        private class AttributeFilter<T> : IAttributeFilter<T>
        {
            public AttributeFilter(
                Expression<Func<T, bool>> predicateExpression)
            {
                PredicateExpression = predicateExpression;
            }

            public Expression<Func<T, bool>> PredicateExpression { get; }
        }

        private class LinkedEntityAttributeFilter<T>
            : ILinkedEntityAttributeFilter<T>
        {
            public LinkedEntityAttributeFilter(
                Expression<Func<T, bool>> predicateExpression)
            {
                PredicateExpression = predicateExpression;
            }

            public Expression<Func<T, bool>> PredicateExpression { get; }

            /// <summary>
            /// Set from the generic argument at construction, giving a run-time key for the
            /// predicate's target type.
            /// </summary>
            public Type LinkedEntityType { get; } = typeof(T);

            /// <summary>
            /// The same expression without its generic type, for callers that hold the filter
            /// through the non-generic interface.
            /// </summary>
            public Expression GenericPredicateExpression => PredicateExpression;
        }

        private class UnaryFieldDataConditionFilter : IUnaryFieldDataConditionFilter
        {
            public UnaryFieldDataConditionFilter(
                FieldIdentifier fieldIdentifier,
                UnaryOperator unaryOperator)
            {
                FieldIdentifier = fieldIdentifier;
                UnaryOperator = unaryOperator;
            }

            public FieldIdentifier FieldIdentifier { get; }

            public UnaryOperator UnaryOperator { get; }
        }

        private class PredicateFieldDataConditionFilter<T>
            : IPredicateFieldDataConditionFilter
        {
            public PredicateFieldDataConditionFilter(
                FieldIdentifier fieldIdentifier,
                Expression<Func<T, bool>> valuePredicateExpression,
                Expression<Func<string, bool>> metaDataPredicateExpression,
                bool evaluateForEmptyValue)
            {
                FieldIdentifier = fieldIdentifier;
                ValuePredicateExpression = valuePredicateExpression;
                MetaDataPredicateExpression = metaDataPredicateExpression;
                EvaluateForEmptyValue = evaluateForEmptyValue;
            }

            public FieldIdentifier FieldIdentifier { get; }

            public Expression<Func<T, bool>> ValuePredicateExpression { get; }

            /// <summary>
            /// FieldValueType and GenericValuePredicateExpression expose the value type and
            /// predicate without T, since the interface this class implements is not generic.
            /// </summary>
            public Type FieldValueType { get; } = typeof(T);
            public Expression GenericValuePredicateExpression =>
                ValuePredicateExpression;

            public Expression<Func<string, bool>> MetaDataPredicateExpression { get; }

            public bool EvaluateForEmptyValue { get; }
        }

        private class Filter<T> : ISearchWithFieldFilter<T>
        {
            public Filter(
                Type entityType,
                IEnumerable<IAttributeFilter<T>> attributeFilters,
                IEnumerable<ILinkedEntityAttributeFilter> linkedEntityAttributeFilters,
                IEnumerable<ILinkedEntityAttributeFilter> linkedHistoryEntityAttributeFilters,
                IEnumerable<IUnaryFieldDataConditionFilter> unaryFieldDataConditions,
                IEnumerable<IPredicateFieldDataConditionFilter> predicateFieldDataConditions)
            {
                EntityType = entityType;
                // EntityName is the simple type name without namespace; Build always passes
                // typeof(TEntity), so it names the builder's entity type.
                EntityName = EntityType.Name;
                AttributeFilters = attributeFilters;
                LinkedEntityAttributeFilters = linkedEntityAttributeFilters;
                LinkedHistoryEntityAttributeFilters = linkedHistoryEntityAttributeFilters;
                UnaryFieldDataConditionFilters =
                    unaryFieldDataConditions;
                PredicateFieldDataConditionFilters =
                    predicateFieldDataConditions;
            }

            public Type EntityType { get; }

            public string EntityName { get; }

            public IEnumerable<IAttributeFilter<T>> AttributeFilters { get; }

            public IEnumerable<ILinkedEntityAttributeFilter> LinkedEntityAttributeFilters
            {
                get;
            }

            public IEnumerable<ILinkedEntityAttributeFilter> LinkedHistoryEntityAttributeFilters
            {
                get;
            }

            public IEnumerable<IUnaryFieldDataConditionFilter> UnaryFieldDataConditionFilters
            {
                get;
            }

            public IEnumerable<IPredicateFieldDataConditionFilter> PredicateFieldDataConditionFilters
            {
                get;
            }
        }
    }
}
