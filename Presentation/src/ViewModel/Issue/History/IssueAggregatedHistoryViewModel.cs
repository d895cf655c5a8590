/*
 * Shows an issue's history as aggregated items, which a delegate builds from each snapshot list
 * the base class delivers. The items live in a DynamicData SourceList bound on the main thread to
 * the read-only AggregatedItems collection. While the view model is active, a second subscription
 * to the same list keeps SelectedItem pointing at an item in the list. Each snapshot list replaces
 * all items.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using static Common.Extension.ArgumentHelperExtensions;
using ApplicationService.Contract.Navigation;
using System.Collections.Generic;
using Business.Contract.Service.ItemHistory;

namespace Presentation.ViewModel.Issue.History
{
    public class IssueAggregatedHistoryViewModel : BaseIssueHistoryViewModel
    {
        /// <summary>
        /// Mutable source of the items; only OnSnapshotLoaded edits it, and views see it through
        /// _readOnlyItems.
        /// </summary>
        private readonly SourceList<IAggregatedItemHistoryViewModel> _itemSourceList;
        private readonly IIssueAggregatedHistoryViewModelDelegate _issueAggregatedHistoryViewModelDelegate;
        private readonly ReadOnlyObservableCollection<IAggregatedItemHistoryViewModel> _readOnlyItems;

        /// <summary>
        /// Settable by the view as well as by the activation subscription below; [Reactive] raises
        /// change notifications for it.
        /// </summary>
        [Reactive] public IAggregatedItemHistoryViewModel SelectedItem { get; set; }

        public IssueAggregatedHistoryViewModel(ILogger logger,
                                                    ISchedulerProvider schedulerProvider,
                                                    IEventTracker eventTracker,
                                                    IErrorTracker errorTracker,
                                                    IIssueContext issueContext,
                                                    IConstantProvider constantProvider,
                                                    INavigationService navigationService,
                                                    IIssueHistoryService issueHistoryService,
                                                    IIssueAggregatedHistoryViewModelDelegate issueAggregatedHistoryViewModelDelegate) : base(logger,
                                                                                                                                                    schedulerProvider,
                                                                                                                                                    eventTracker,
                                                                                                                                                    errorTracker,
                                                                                                                                                    issueContext,
                                                                                                                                                    constantProvider,
                                                                                                                                                    navigationService,
                                                                                                                                                    issueHistoryService)
        {
            issueAggregatedHistoryViewModelDelegate.AssertNotNull(nameof(issueAggregatedHistoryViewModelDelegate));

            _issueAggregatedHistoryViewModelDelegate = issueAggregatedHistoryViewModelDelegate;
            _itemSourceList = new SourceList<IAggregatedItemHistoryViewModel>();

            // Set up in the constructor and disposed with Disposables, so AggregatedItems stays in
            // sync even while the view model is inactive. ObserveOn moves each change to the main
            // thread before Bind applies it, so the bound collection only changes there.
            _itemSourceList.Connect()
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Bind(out _readOnlyItems)
                        .Subscribe()
                        .DisposeWith(Disposables);
        }

        public ReadOnlyObservableCollection<IAggregatedItemHistoryViewModel> AggregatedItems => _readOnlyItems;

        /// <summary>
        /// Runs on each activation. The selection subscription is disposed with that activation's
        /// disposables, so SelectedItem is not corrected while the view model is inactive.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Fills SelectedItem only while it is null or no longer in the list, so a choice made
            // by the user survives changes that keep it. If the list is empty, LastOrDefault leaves
            // it null and the next change tries again.
            _itemSourceList.Connect()
                        .ToCollection()
                        .Where(items => SelectedItem is null || !items.Contains(SelectedItem))
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Subscribe((IReadOnlyCollection<IAggregatedItemHistoryViewModel> items) => SelectedItem = items.LastOrDefault())
                        .DisposeWith(disposables);
        }

        protected override void OnSnapshotLoaded(IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>> snapshots)
        {
            // Clear and AddRange run inside one Edit, so the bound collection gets a single change
            // set per snapshot list. Example: 3 old items and 5 newly built ones give one change
            // set that removes 3 and adds 5.
            _itemSourceList.Edit((l) => {

                l.Clear();

                // Clear has already run, so if the delegate throws the list ends up empty and the
                // error is tracked rather than escaping into the snapshot subscription.
                try
                {
                    l.AddRange(_issueAggregatedHistoryViewModelDelegate.BuildAggregatedItemHistoryViewModels(Context, snapshots));
                }
                catch (Exception e)
                {
                    ErrorTracker.NotifyAndTrackError(e);
                }
            });
        }
    }
}
