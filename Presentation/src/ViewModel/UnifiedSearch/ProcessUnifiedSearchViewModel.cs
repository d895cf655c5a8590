/*
 * Turns the current filter view models into a process search query and hands the built query to a
 * delegate that performs the search. A new builder is created for every search. When a subcategory
 * was supplied, a constraint on that subcategory is added first. Every filter that has an IProcess
 * component then composes onto the same builder, and the result is built and passed on inside a
 * timed log scope.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Model.Process;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Message;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Persistence;
using DynamicData.Binding;
using Presentation.Extension.Entity.Category;

namespace Presentation.ViewModel.UnifiedSearch
{
    /// <summary>
    /// Process variant of the unified search screen. Filters, persistence and subcategory come from
    /// the base class; this class decides how they form an IProcess query.
    /// </summary>
    public class ProcessUnifiedSearchViewModel : BaseUnifiedSearchViewModel
    {
        private readonly IProcessUnifiedSearchViewModelDelegate _processUnifiedSearchViewModelDelegate;
        /// <summary>
        /// Called once per search, so each query starts from a builder of its own.
        /// </summary>
        private readonly Func<ISearchWithFieldFilterBuilder<IProcess>> _filterBuilderFactory;

        public ProcessUnifiedSearchViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            IUnifiedSearchFiltersStatePersisterProvider unifiedSearchFiltersStatePersisterProvider,
            IUnifiedSearchFilterProvider unifiedSearchFilterProvider,
            Func<ReadOnlyObservableCollection<UnifiedSearchFilterOption>, PickerViewModel.PickerOptions?, PickerViewModel<UnifiedSearchFilterOption>> filterPickerViewModelFactory,
            Func<IUnifiedSearchFiltersStatePersister, IEnumerable<FilterViewModel>, ManagePersistedUnifiedSearchFiltersStatesViewModel> managePersistedUnifiedSearchFiltersStatesViewModelFactory,
            IProcessUnifiedSearchViewModelDelegate processUnifiedSearchViewModelDelegate,
            Func<ISearchWithFieldFilterBuilder<IProcess>> filterBuilderFactory,
            ISubcategory? subcategory = null) :
            base(
                logger,
                schedulerProvider,
                eventTracker,
                errorTracker,
                navigationService,
                snackbarMessageService,
                snackbarMessageConfigurationFactory,
                unifiedSearchFiltersStatePersisterProvider,
                unifiedSearchFilterProvider,
                filterPickerViewModelFactory,
                managePersistedUnifiedSearchFiltersStatesViewModelFactory,
                subcategory)
        {
            // Verifies the two process-specific dependencies before storing them, so a missing one
            // fails construction rather than a later search.
            processUnifiedSearchViewModelDelegate.AssertNotNull($"{nameof(processUnifiedSearchViewModelDelegate)}");
            filterBuilderFactory.AssertNotNull($"{nameof(filterBuilderFactory)}");

            _processUnifiedSearchViewModelDelegate = processUnifiedSearchViewModelDelegate;
            _filterBuilderFactory = filterBuilderFactory;
        }

        protected override async Task PerformSearchAsync(IEnumerable<FilterViewModel> filters)
        {
            // Fresh builder per call, so no constraint from a previous search leaks into this one.
            var filterBuilder = _filterBuilderFactory();

            if (Subcategory is not null)
            {
                Logger.Debug($"Automatically adding filter for subcategory {Subcategory.ToLogString()}");

                // Copied into a local so the expression holds the id value taken now, not a
                // reference to the Subcategory property.
                var subcategoryId = Subcategory.Id;
                // Keeps only processes whose template's subcategory has the same id.
                filterBuilder.AddAttributeFilter(i => i.ProcessTemplate.Subcategory.Id == subcategoryId);
            }

            // A filter with no IProcess component yields null and is dropped. For example, if two
            // of five filters return null, three components compose onto the builder.
            foreach (var component in filters
                .Select(f => f.GetFilterComponent<IProcess>())
                .Where(c => c != null))
            {
                component.ComposeFilterBuilder(filterBuilder);
            }

            // Disposing the timing scope after the awaited call means the logged time includes the
            // whole delegate search.
            using (Logger.Time("Searching processs..."))
            {
                // The query is built only after every constraint has been composed. Constraints
                // added after Build would not reach the delegate.
                await _processUnifiedSearchViewModelDelegate.PerformSearchAsync(filterBuilder.Build());
            }
        }
    }
}
