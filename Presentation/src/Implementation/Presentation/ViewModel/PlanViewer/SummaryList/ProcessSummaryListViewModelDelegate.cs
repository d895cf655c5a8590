/*
 * Feeds a process summary list with a fixed set of summaries injected at construction, and opens
 * the process detail screen when one is picked. Adding is disabled. The display-settings
 * subcategory comes from the first summary's process template. Navigation and the display-settings
 * editor factory are passed to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList {
    public class ProcessSummaryListViewModelDelegate : BaseProcessSummaryListViewModelDelegate {
        private readonly IEnumerable<ProcessSummaryViewModel> _processSummaryViewModels;
        private readonly Func<INavigationService, IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> _processDetailViewModelFactory;

        public ProcessSummaryListViewModelDelegate(
            INavigationService navigationService,
            Func<ProcessDisplaySettingsOptions?, EditProcessDisplaySettingsViewModel> editProcessDisplaySettingsViewModelFactory,
            IEnumerable<ProcessSummaryViewModel> processSummaryViewModels,
            Func<INavigationService, IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> processDetailViewModelFactory)
            : base(navigationService, editProcessDisplaySettingsViewModelFactory) {
            processSummaryViewModels.AssertNotNull(nameof(processSummaryViewModels));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));

            _processSummaryViewModels = processSummaryViewModels;
            _processDetailViewModelFactory = processDetailViewModelFactory;
        }

        /// <summary>
        /// Emits false once, so the list does not offer adding; AddItemAsync then completes at once
        /// without doing anything.
        /// </summary>
        public override IObservable<bool> CanAddItem => Observable.Return(false);

        public override System.Threading.Tasks.Task AddItemAsync() {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Emits the injected collection in a single notification, and no further updates are
        /// pushed.
        /// </summary>
        public override IObservable<IEnumerable<ProcessSummaryViewModel>> ObserveSummaries() {
            return Observable.Return(_processSummaryViewModels);
        }

        public override void OnSummarySelected(ProcessSummaryViewModel summary) {
            // The detail view model is built lazily by a factory lambda handed to the navigation
            // service. The lambda uses the selected summary's context and options built from two
            // false flags.
            NavigationService.PushToNavigationStackAsync<ProcessDetailViewModel>(() => _processDetailViewModelFactory(
                NavigationService,
                summary.Context,
                ProcessDetailViewModel.ProcessDetailOptions.From(false, false)), true);
        }

        protected override ISubcategory GetSubcategoryForProcessDisplaySettingsOptions() {
            // Yields null when the list is empty or the first summary has no context. Only the
            // first summary is consulted.
            return _processSummaryViewModels.FirstOrDefault()?.Context?.Process.ProcessTemplate.Subcategory;
        }
    }
}
