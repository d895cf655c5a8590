/*
 * Backs a screen that lists an item's assignment history and offers two commands, one to change
 * the assignee and one to go back. The history list is built only when AssigneeHistories is first
 * read. After that, each emission of the service's assignee sequence replaces the whole list.
 * DynamicData then sorts the list, wraps each assignee in a summary view model, disposes the ones
 * that were removed, and binds the result on the main thread. The change command can run only
 * while the service's CanChangeAssignee stream allows it. Every subscription is added to the base
 * class's Disposables.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using Business.Contract.Model.Assignee;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.User;
using ReactiveUI;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.ItemAssign
{
    public class ItemAssigneeHistoryViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IItemAssigneeService _itemAssigneeService;
        private readonly Func<IAssignee, ItemAssigneeHistorySummaryViewModel> _itemAssigneeHistorySummaryViewModelFactory;
        private readonly Func<IItemAssigneeService, ChangeItemAssigneeViewModel>
            _changeItemAssigneeViewModelFactory;

        /// <summary>
        /// Being lazy, InitAssignees does not subscribe to the service until the view first reads
        /// AssigneeHistories.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<ItemAssigneeHistorySummaryViewModel>>
            _lazyAssigneeHistories;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _changeItemAssigneeCommand;

        public ItemAssigneeHistoryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemAssigneeService itemAssigneeService,
            Func<IAssignee, ItemAssigneeHistorySummaryViewModel> itemAssigneeHistorySummaryViewModelFactory,
            Func<IItemAssigneeService, ChangeItemAssigneeViewModel> changeItemAssigneeViewModelFactory
            )
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull("navigationService");
            itemAssigneeService.AssertNotNull("itemAssigneeService");
            itemAssigneeHistorySummaryViewModelFactory.AssertNotNull(
                "itemAssigneeHistorySummaryViewModelFactory");
            changeItemAssigneeViewModelFactory.AssertNotNull("changeItemAssigneeViewModelFactory");
            _navigationService = navigationService;
            _itemAssigneeService = itemAssigneeService;
            _itemAssigneeHistorySummaryViewModelFactory = itemAssigneeHistorySummaryViewModelFactory;
            _changeItemAssigneeViewModelFactory = changeItemAssigneeViewModelFactory;
            // InitAssignees is handed over as the factory, and its result becomes the Lazy's
            // value.
            _lazyAssigneeHistories = this.CreateLazyReadOnlyObservableCollection(InitAssignees);
            // Records a user event, then presents a modal. The modal's view model comes from a
            // delegate that builds it from the same item service, instead of from an instance
            // built here.
            _changeItemAssigneeCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Change item assignee");
                    return _navigationService.PresentModalAsync(() => _changeItemAssigneeViewModelFactory(_itemAssigneeService), true);
                },
                _itemAssigneeService.CanChangeAssignee.ObserveOn(SchedulerProvider.MainThreadScheduler))
                                                               .HandleException(this);
            // Records a user event and pops the navigation stack, passing false.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");
                    return _navigationService.PopNavigationStackAsync(false);
                })
                                          .HandleException(this);
        }


        public ReadOnlyObservableCollection<ItemAssigneeHistorySummaryViewModel> AssigneeHistories => _lazyAssigneeHistories.Value;

        public ReactiveCommand<Unit, Unit> ChangeItemAssigneeCommand => _changeItemAssigneeCommand;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        /// <summary>
        /// Feeds every assignee snapshot into a SourceList and returns a bound read-only
        /// collection. That collection stays empty until the first snapshot reaches the main
        /// thread.
        /// </summary>
        private ReadOnlyObservableCollection<ItemAssigneeHistorySummaryViewModel> InitAssignees()
        {
            var sourceList = new SourceList<IAssignee>();

            // Clear and AddRange run inside a single Edit, so each emission reaches the pipeline
            // as one change set. For example, if a snapshot of 3 assignees follows one of 2, the
            // change set removes 2 items and adds 3. Every row gets a new summary view model, and
            // DisposeMany disposes the 2 old ones.
            _itemAssigneeService.ObserveAssignees()
                .Subscribe(assignees => { sourceList.Edit(l => { l.Clear(); l.AddRange(assignees); }); })
                .DisposeWith(Disposables);

            // Sorting happens before Transform, so the summary view models arrive already in the
            // order set by SortByEntityDescending.
            sourceList.Connect()
                      .SortByEntityDescending()
                      .Transform(_itemAssigneeHistorySummaryViewModelFactory)
                      .DisposeMany()
                      .ObserveOn(SchedulerProvider.MainThreadScheduler)
                      .Bind(out var bindingList)
                      .Subscribe()
                      .DisposeWith(Disposables);

            return bindingList;
        }
    }
}
