/*
 * A typed filter component that takes a search filter builder and returns a composed builder.
 */
using Business.Contract.Service.Search;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public interface ISearchFilterComponent<TEntity> : ISearchFilterComponent
    {
        ISearchWithFieldFilterBuilder<TEntity> ComposeFilterBuilder(ISearchWithFieldFilterBuilder<TEntity> filterBuilder);
    }
}
