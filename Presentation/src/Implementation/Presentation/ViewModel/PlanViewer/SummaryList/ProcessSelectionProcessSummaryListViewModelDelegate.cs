/*
 * Presents a fixed set of process summaries for picking one: nothing can be added, and selecting a
 * summary sends it to an observer instead of navigating. The display settings subcategory is taken
 * from the first summary in the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    public class ProcessSelectionProcessSummaryListViewModelDelegate : BaseProcessSummaryListViewModelDelegate
    {
        private readonly IEnumerable<ProcessSummaryViewModel> _processSummaryViewModels;
        /// <summary>
        /// Receives each selected summary; this class only reports selections and does not complete
        /// or fail it.
        /// </summary>
        private readonly IObserver<ProcessSummaryViewModel> _selectionObserver;

        public ProcessSelectionProcessSummaryListViewModelDelegate(INavigationService navigationService, Func<ProcessDisplaySettingsOptions?, EditProcessDisplaySettingsViewModel> editProcessDisplaySettingsViewModelFactory, IEnumerable<ProcessSummaryViewModel> processSummaryViewModels, IObserver<ProcessSummaryViewModel> selectionObserver)
            : base(navigationService, editProcessDisplaySettingsViewModelFactory)
        {
            processSummaryViewModels.AssertNotNull(nameof(processSummaryViewModels));
            selectionObserver.AssertNotNull(nameof(selectionObserver));

            _processSummaryViewModels = processSummaryViewModels;
            _selectionObserver = selectionObserver;
        }

        /// <summary>
        /// Selection-only list, so a single false is emitted and adding is never offered.
        /// </summary>
        public override IObservable<bool> CanAddItem => Observable.Return(false);

        public override Task AddItemAsync()
        {
            return Task.CompletedTask;
        }

        public override IObservable<IEnumerable<ProcessSummaryViewModel>> ObserveSummaries()
        {
            // Emits the given collection once and completes; the set is not watched for changes.
            return Observable.Return(_processSummaryViewModels);
        }

        public override void OnSummarySelected(ProcessSummaryViewModel summary)
        {
            // Repeated selections produce repeated notifications, including the same summary more
            // than once.
            _selectionObserver.OnNext(summary);
        }

        protected override global::Business.Contract.Model.Category.ISubcategory? GetSubcategoryForProcessDisplaySettingsOptions()
        {
            // Null when the set is empty or the first summary has no context; otherwise the
            // subcategory of that summary's process template, assuming all summaries share it.
            return _processSummaryViewModels.FirstOrDefault()?.Context?.Process.ProcessTemplate.Subcategory;
        }
    }
}
