/*
 * Self-returning builder that adds two ways to filter on field data before Build yields an
 * ISearchWithFieldFilter.
 */
using System;
using System.Linq.Expressions;

namespace Business.Contract.Service.Search
{
    public interface ISearchWithFieldFilterBuilder<TEntity> : ISearchFilterBuilder<ISearchWithFieldFilterBuilder<TEntity>, ISearchWithFieldFilter<TEntity>, TEntity>
    {
        ISearchWithFieldFilterBuilder<TEntity> AddFieldDataConditionFilter(FieldIdentifier fieldIdentifier, UnaryOperator unaryOperator);
        /// <summary>
        /// TValue types the value predicate. The metadata predicate defaults to null, and
        /// evaluateForEmptyValue defaults to false.
        /// </summary>
        ISearchWithFieldFilterBuilder<TEntity> AddFieldDataConditionFilter<TValue>(FieldIdentifier fieldIdentifier, Expression<Func<TValue, bool>> valuePredicate, Expression<Func<string, bool>> metaDataPredicate = null, bool evaluateForEmptyValue = false);
    }
}
