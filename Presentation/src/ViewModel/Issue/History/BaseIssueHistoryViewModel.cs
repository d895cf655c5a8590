/*
 * Provides the shared base for issue history screens: a back command and, from the first
 * activation on, a stream of state snapshots for the context's issue, which each subclass turns
 * into items in OnSnapshotLoaded. The snapshot stream from IIssueHistoryService is combined with a
 * reload subject. Subclasses call ReloadSnapshots to get the latest snapshot list again without a
 * new service query. A failure in the stream is tracked and then ends it.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.Issue;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using System.Reactive.Concurrency;
using ApplicationService.Contract.Navigation;
using ReactiveUI;
using Business.Contract.Service.ItemHistory;
using static Common.Extension.ArgumentHelperExtensions;

namespace Presentation.ViewModel.Issue.History
{
    public abstract class BaseIssueHistoryViewModel : ContextualActivableBaseViewModel<IIssueContext>
    {
        private readonly IConstantProvider _constantProvider;
        private readonly INavigationService _navigationService;
        private readonly IIssueHistoryService _issueHistoryService;
        /// <summary>
        /// Carries reload requests into the snapshot pipeline. A plain Subject keeps no value, so a
        /// request sent before OnFirstActivation subscribes is dropped.
        /// </summary>
        private readonly ISubject<Unit> _reloadSnapshotSubject;
        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        protected BaseIssueHistoryViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IIssueContext issueContext,
            IConstantProvider constantProvider,
            INavigationService navigationService,
            IIssueHistoryService issueHistoryService) : base(logger,
                                                                schedulerProvider,
                                                                eventTracker,
                                                                errorTracker,
                                                                issueContext)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            navigationService.AssertNotNull(nameof(navigationService));
            issueHistoryService.AssertNotNull(nameof(issueHistoryService));

            _constantProvider = constantProvider;
            _navigationService = navigationService;
            _issueHistoryService = issueHistoryService;
            _reloadSnapshotSubject = new Subject<Unit>();

            // Records the user event before popping the navigation stack; the command completes
            // when the returned task does.
            _backCommand = ReactiveCommand.CreateFromTask(() => {
                eventTracker.UserEvent("Back");
                return navigationService.PopNavigationStackAsync(false);
            } );
        }

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // CombineLatest emits once both sides have a value, then again on each new snapshot
            // list or reload. StartWith gives the reload side its first value, so the first
            // snapshot list reaches OnSnapshotLoaded without any ReloadSnapshots call. Example: S1
            // arrives and OnSnapshotLoaded gets S1; ReloadSnapshots sends S1 again; S2 arrives and
            // OnSnapshotLoaded gets S2. The subscription is tied to Disposables, not to one
            // activation.
            _issueHistoryService.ObserveStateSnapshots(Context.Issue,
                                                            _constantProvider.IssueHistoryAggregateTimeSpan,
                                                            _constantProvider.ItemHistoryThrottelingTimeSpan)
                                .CombineLatest(_reloadSnapshotSubject.StartWith(Unit.Default), (snapshots, _) => snapshots)
                                .Catch((Exception e) => {
                                    // After a failure the error is tracked and the stream
                                    // completes empty, so later snapshots and reload requests no
                                    // longer reach OnSnapshotLoaded.
                                    ErrorTracker.NotifyAndTrackError(e);
                                    return Observable.Empty<IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>>>();
                                })
                                .Subscribe(OnSnapshotLoaded)
                                .DisposeWith(Disposables);
        }

        protected void ReloadSnapshots() {
            _reloadSnapshotSubject.OnNext(Unit.Default);
        }

        /// <summary>
        /// Receives each emitted snapshot list, possibly the same list again after a reload, and
        /// implementations rebuild their items from it. No ObserveOn precedes it, so it runs on the
        /// thread that emits.
        /// </summary>
        protected abstract void OnSnapshotLoaded(IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>> snapshots);
    }
}
