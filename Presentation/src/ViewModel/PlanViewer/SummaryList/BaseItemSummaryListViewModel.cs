/*
 * Shared base for the plan viewer's issue, location and process summary lists, which show
 * summaries and offer select, add, display-settings and back commands. An
 * IItemSummaryListViewModelDelegate supplies everything item-specific: it streams the summaries,
 * reports whether adding and display settings are allowed, and performs selection, adding and
 * showing settings. The summary collection is built lazily on first access. The delegate's
 * can-execute streams are subscribed through DeferObservableSubscriptionToFirstActivation on the
 * main-thread scheduler. Each command records a user event with EventTracker before delegating,
 * and the bindings built here are disposed with the view model's Disposables.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ReactiveUI;
using Common.Contract.Logger;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.PlanViewer.SummaryList
{
    public abstract class BaseItemSummaryListViewModel<TSummary> : ActivableBaseViewModel where TSummary: ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IItemSummaryListViewModelDelegate<TSummary> _itemSummaryListViewModelDelegate;
        private readonly Lazy<ReadOnlyObservableCollection<TSummary>> _lazySummaries;
        private readonly ReactiveCommand<TSummary, Unit> _selectSummaryCommand;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _showDisplaySettingsCommand;
        private readonly ReactiveCommand<Unit, Unit> _addItemCommand;

        protected BaseItemSummaryListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemSummaryListViewModelDelegate<TSummary> itemSummaryListViewModelDelegate)
        : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            _navigationService = navigationService;
            _itemSummaryListViewModelDelegate = itemSummaryListViewModelDelegate;
            _selectSummaryCommand = ReactiveCommand.Create<TSummary>(summary => 
            {
                EventTracker.UserEvent("Summary selected");
                _itemSummaryListViewModelDelegate.OnSummarySelected(summary);    
            });
            // This is assigned before the can-execute streams are set up, because the
            // display-settings lambda reads _lazySummaries.Value. The collection itself is built
            // only when Summaries or that lambda first asks for it.
            _lazySummaries = this.CreateLazyReadOnlyObservableCollection(InitSummaries);

            var showDisplaySettingsItemCanExecute = this.DeferObservableSubscriptionToFirstActivation(() =>
                _itemSummaryListViewModelDelegate.CanShowDisplaySettingsItem.Select(canShow => 
                {
                    // Switch drops the previous inner stream each time CanShowDisplaySettingsItem
                    // emits. A false value therefore stops the count tracking and disables the
                    // command at once.
                    if (!canShow) return Observable.Return(false);
                    var lazySummaries = _lazySummaries.Value;
                    // StartWith supplies the current count immediately. With 3 summaries the
                    // command is enabled right away, and it is disabled again once the observed
                    // count falls to 0.
                    return lazySummaries.ObserveCount().StartWith(lazySummaries.Count).Select(c => c > 0);
                }
            ).Switch(), false, SchedulerProvider.MainThreadScheduler, true);
                
            _showDisplaySettingsCommand = ReactiveCommand.CreateFromTask(
                () =>
                {
                    EventTracker.UserEvent("Show display settings");
                    return _itemSummaryListViewModelDelegate.ShowDisplaySettingsAsync();
                }, showDisplaySettingsItemCanExecute);

            var addItemCanExecute = this.DeferObservableSubscriptionToFirstActivation(
                () => _itemSummaryListViewModelDelegate.CanAddItem, false, SchedulerProvider.MainThreadScheduler, true);

            _addItemCommand = ReactiveCommand.CreateFromTask(
                () =>
                {
                    EventTracker.UserEvent("Add item");
                    return _itemSummaryListViewModelDelegate.AddItemAsync();
                }, addItemCanExecute);

            // Back has no can-execute stream, so it is held back only by ReactiveCommand refusing
            // to run again while an earlier pop is still in progress.
            _backCommand = ReactiveCommand.CreateFromTask(
                () =>
                {
                    EventTracker.UserEvent("Back");
                    return _navigationService.PopNavigationStackAsync(false);
                });
        }

        public ReadOnlyObservableCollection<TSummary> Summaries => _lazySummaries.Value;

        public ReactiveCommand<TSummary, Unit> SelectSummaryCommand => _selectSummaryCommand;

        public ReactiveCommand<Unit, Unit> AddItemCommand => _addItemCommand;

        public ReactiveCommand<Unit, Unit> ShowDisplaySettingsCommand => _showDisplaySettingsCommand;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        protected INavigationService NavigationService => _navigationService;

        /// <summary>
        /// This runs once through the Lazy wrapper. The first subscription fills
        /// summariesSourceList from the delegate's stream, and the second projects that list, on
        /// the main thread, into the bound collection that Summaries returns.
        /// </summary>
        private ReadOnlyObservableCollection<TSummary> InitSummaries()
        {
            _itemSummaryListViewModelDelegate.ObserveSummaries()
                .BindToSourceList(out var summariesSourceList)
                .Subscribe()
                .DisposeWith(Disposables);

            // 25 is DynamicData's reset threshold: a change set with more changes than that is
            // applied to the bound collection as one reset instead of item by item.
            summariesSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var summaries, 25)
                .Subscribe()
                .DisposeWith(Disposables);

            return summaries;
        }
    }
}
