/*
 * Reads a filter view model's current value as an untyped object, for later use by
 * IFilterViewModelValueRestorer.
 */
namespace Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence
{
    using global::Presentation.ViewModel.UnifiedSearch.Filter;

    public interface IFilterViewModelValueCollector
    {
        object CollectValue(FilterViewModel filterViewModel);
    }
}
