/*
 * Fluent filter builder whose Add methods return TBuilder so calls chain. Build then produces a
 * TFilter. Both type parameters appear again in the variant below and in
 * ISearchWithFieldFilterBuilder.
 */
using System.Linq.Expressions;

namespace Business.Contract.Service.Search
{
    /// <summary>
    /// TBuilder is the builder's own interface type, so a chain such as AddAttributeFilter(e =&gt;
    /// true).AddLinkedEntityAttributeFilter&lt;T&gt;(p).Build() keeps derived methods in reach.
    /// </summary>
    public interface ISearchFilterBuilder<TBuilder, TFilter, TEntity>
    {
        TBuilder AddAttributeFilter(Expression<System.Func<TEntity, bool>> predicate);
        TBuilder AddLinkedEntityAttributeFilter<TLinkedEntity>(Expression<System.Func<TLinkedEntity, bool>> predicate);
        TBuilder AddLinkedHistoryEntityAttributeFilter<TLinkedHistoryEntity>(Expression<System.Func<TLinkedHistoryEntity, bool>> predicate);

        /// <summary>
        /// Ends the chain and yields the filter built from all predicates added so far.
        /// </summary>
        TFilter Build();
    }

    /// <summary>
    /// The builder that returns itself and builds a plain search filter.
    /// </summary>
    public interface ISearchFilterBuilder<TEntity> : ISearchFilterBuilder<ISearchFilterBuilder<TEntity>, ISearchFilter<TEntity>, TEntity>
    {
    }
}
