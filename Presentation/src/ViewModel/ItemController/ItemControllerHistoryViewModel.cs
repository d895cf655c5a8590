/*
 * Shows an item's controller history as a list of summary view models, with commands to open a
 * modal for changing the controller and to go back. The constructor checks its dependencies and
 * builds both commands. It leaves the list unbuilt until ControllerHistories is first read.
 * InitControllers then copies each emission of the service's controller stream into a source list,
 * sorts and wraps the entries, and binds them on the main thread. Both of its subscriptions are
 * registered with the base Disposables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Controller;
using DynamicData;
using ReactiveUI;
using Unit = System.Reactive.Unit;
using ReactiveUI.Fody.Helpers;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.Contract;
using ApplicationService.Contract.Navigation;


namespace Presentation.ViewModel.ItemController
{
    public class ItemControllerHistoryViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IItemControllerService _itemControllerService;

        private readonly Func<IController, ItemControllerHistorySummaryViewModel> _itemControllerHistorySummaryViewModelFactory;
        private readonly Func<IItemControllerService, ChangeItemControllerViewModel> _changeItemControllerViewModelFactory;

        /// <summary>
        /// Built by CreateLazyReadOnlyObservableCollection, so the controller stream gets no
        /// subscriber until something reads ControllerHistories.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<ItemControllerHistorySummaryViewModel>> _lazyControllerHistories;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _changeItemControllerCommand;

        public ItemControllerHistoryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemControllerService itemControllerService,
            Func<IController, ItemControllerHistorySummaryViewModel> itemControllerHistorySummaryViewModelFactory,
            Func<IItemControllerService, ChangeItemControllerViewModel> changeItemControllerViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            itemControllerService.AssertNotNull(nameof(itemControllerService));
            itemControllerHistorySummaryViewModelFactory.AssertNotNull(nameof(itemControllerHistorySummaryViewModelFactory));
            changeItemControllerViewModelFactory.AssertNotNull(nameof(changeItemControllerViewModelFactory));

            _navigationService = navigationService;
            _itemControllerService = itemControllerService;

            _itemControllerHistorySummaryViewModelFactory = itemControllerHistorySummaryViewModelFactory;
            _changeItemControllerViewModelFactory = changeItemControllerViewModelFactory;

            _lazyControllerHistories = this.CreateLazyReadOnlyObservableCollection(InitControllers);

            // The command is enabled only while CanChangeController allows it, observed on the
            // main thread so the command's CanExecute updates arrive there. A factory delegate is
            // passed rather than an instance, leaving construction of the change view model to the
            // navigation service.
            _changeItemControllerCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Change item controller");
                return _navigationService.PresentModalAsync(() => _changeItemControllerViewModelFactory(_itemControllerService));
            }, _itemControllerService.CanChangeController.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);

            // No execution condition is given, so only ReactiveCommand's own in-flight check
            // disables Back.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            }).HandleException(this);
        }

        private ReadOnlyObservableCollection<ItemControllerHistorySummaryViewModel> InitControllers()
        {
            // Holds the latest controller snapshot that feeds the sorted, transformed pipeline
            // below.
            var subscription = new SourceList<IController>();

            _itemControllerService.ObserveControllers()
                    .Subscribe(controllers => subscription.Edit(l =>
                    {
                        // Each emission is a full snapshot, so clearing before adding inside one
                        // Edit replaces the contents in a single change set. For example, an
                        // emission of 3 controllers after one of 5 leaves 3 entries, not 8.
                        l.Clear();
                        l.AddRange(controllers);
                    }))
                    .DisposeWith(Disposables);

            ReadOnlyObservableCollection<ItemControllerHistorySummaryViewModel> controllerHistories;
            // Transform builds one summary view model per controller through the injected factory.
            // DisposeMany disposes each one when its controller leaves the list, which includes
            // every Clear above. ObserveOn comes before Bind so the bound collection is modified
            // only on the main thread.
            subscription.Connect()
                .SortByEntityDescending()
                .Transform(_itemControllerHistorySummaryViewModelFactory)
                .DisposeMany()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out controllerHistories)
                .Subscribe()
                .DisposeWith(Disposables);

            return controllerHistories;
        }

        /// <summary>
        /// The first read runs InitControllers, and later reads return the same bound collection.
        /// </summary>
        public ReadOnlyObservableCollection<ItemControllerHistorySummaryViewModel> ControllerHistories => _lazyControllerHistories.Value;

        public ReactiveCommand<Unit, Unit> ChangeItemControllerCommand => _changeItemControllerCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
    }
}
