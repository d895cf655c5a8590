/*
 * Writes an untyped value back into a filter view model, taking values of the kind
 * IFilterViewModelValueCollector produces.
 */
namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence
{
    using global::Presentation.ViewModel.UnifiedSearch.Filter;

    public interface IFilterViewModelValueRestorer
    {
        void RestoreValue(FilterViewModel filterViewModel, object value);
    }
}
