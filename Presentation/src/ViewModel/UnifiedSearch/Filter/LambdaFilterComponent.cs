/*
 * Adapts a caller-supplied function into a search filter component, so a filter step can be
 * written inline instead of as its own class.
 */
using Business.Contract.Service.Search;
using Common.Extension;
using System;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class LambdaFilterComponent<TEntity> : ISearchFilterComponent<TEntity>
    {
        private readonly Func<ISearchWithFieldFilterBuilder<TEntity>, ISearchWithFieldFilterBuilder<TEntity>> _filterBuilderLambdaComposer;

        public LambdaFilterComponent(Func<ISearchWithFieldFilterBuilder<TEntity>, ISearchWithFieldFilterBuilder<TEntity>> filterBuilderLambdaComposer)
        {
            filterBuilderLambdaComposer.AssertNotNull(nameof(filterBuilderLambdaComposer));
            _filterBuilderLambdaComposer = filterBuilderLambdaComposer;
        }

        public ISearchWithFieldFilterBuilder<TEntity> ComposeFilterBuilder(ISearchWithFieldFilterBuilder<TEntity> filterBuilder)
        {
            // Returns whatever builder the function returns, which may be the same instance or a
            // new one; callers should continue with the returned builder.
            return _filterBuilderLambdaComposer?.Invoke(filterBuilder);
        }
    }
}
