/*
 * Shows a legend list under a root item, with entries grouped under string keys, and lets the user
 * pick an entry to drill into. Selection is not handled here: the chosen entry is pushed to an
 * observer supplied by the caller, and that observer decides what to show next. This class and
 * PlanViewerIssueTemplateLegendGroupViewModel both implement IPlanViewerLegendItemViewModel, so
 * either can appear as an entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;

namespace Presentation.ViewModel.PlanViewer.Legend
{
    public class PlanViewerLegendListViewModel : ActivableBaseViewModel, IPlanViewerLegendItemViewModel
    {
        private readonly PlanViewerLegendItemViewModel _rootItem;
        private readonly ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>> _legendItems;
        private readonly IObserver<IPlanViewerLegendItemViewModel> _selectedPlanViewerLegendListViewModelObserver;
        private readonly ReactiveCommand<IPlanViewerLegendItemViewModel, Unit> _selectLegendItemCommand;

        public PlanViewerLegendListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            PlanViewerLegendItemViewModel rootItem,
            ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>> legendItems,
            IObserver<IPlanViewerLegendItemViewModel> selectedPlanViewerLegendListViewModelObserver)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            rootItem.AssertNotNull(nameof(rootItem));
            selectedPlanViewerLegendListViewModelObserver.AssertNotNull(nameof(selectedPlanViewerLegendListViewModelObserver));

            _rootItem = rootItem;
            // A null collection is replaced by an empty one, so LegendItems, SubItemCount and the
            // command's count observation never see null.
            _legendItems = legendItems ?? new ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>>(
                               new ObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>>());
            _selectedPlanViewerLegendListViewModelObserver = selectedPlanViewerLegendListViewModelObserver;
            _selectLegendItemCommand = ReactiveCommand.Create<IPlanViewerLegendItemViewModel>(
                vm =>
                {
                    // Entries with nothing beneath them are ignored. For example, an issue
                    // template group holding zero image groups is not forwarded, while one holding
                    // three is passed to OnNext.
                    if (vm.SubItemCount == 0) return;
                    _selectedPlanViewerLegendListViewModelObserver.OnNext(vm);
                },
                _legendItems.ObserveCount().Select(c => c > 0));
        }

        public PlanViewerLegendItemViewModel RootItem => _rootItem;

        public ReadOnlyObservableCollection<IGrouping<string, IPlanViewerLegendItemViewModel>> LegendItems => _legendItems;

        public ReactiveCommand<IPlanViewerLegendItemViewModel, Unit> SelectLegendItemCommand => _selectLegendItemCommand;

        public int SubItemCount => _legendItems.Count;
    }
}
