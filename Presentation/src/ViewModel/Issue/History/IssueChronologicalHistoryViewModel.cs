/*
 * Shows an issue's history as chronological items whose layout depends on a snapshot mode and
 * order held by a delegate. On first activation it follows the delegate's settings. Each settings
 * value updates SnapshotMode and SnapshotOrder and asks the base class to resend the latest
 * snapshots, which are then rebuilt into the SourceList bound to ChronologicalItems. The two
 * commands never set the properties themselves. They hand the delegate a new settings pair, and
 * the properties change only when the delegate's settings stream emits.
 */
using System;
using System.Collections.ObjectModel;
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
    public class IssueChronologicalHistoryViewModel : BaseIssueHistoryViewModel
    {
        private readonly SourceList<IChronologicalItemHistoryViewModel> _itemSourceList;
        private readonly ReadOnlyObservableCollection<IChronologicalItemHistoryViewModel> _readOnlyItems;
        private readonly IIssueChronologicalHistoryViewModelDelegate _issueChronologicalHistoryViewModelDelegate;
        private readonly ReactiveCommand<SnapshotMode, Unit> _setSnapshotModeCommand;
        private readonly ReactiveCommand<SnapshotOrder, Unit> _setSnapshotOrderCommand;

        /// <summary>
        /// Stays false until the first settings value arrives, and snapshot lists seen before then
        /// are skipped because items would be built with default mode and order. It is never reset
        /// to false.
        /// </summary>
        private bool _settingsRestored;

        /// <summary>
        /// Private setter: only the settings subscription writes this and SnapshotOrder.
        /// </summary>
        [Reactive] public SnapshotMode SnapshotMode { get; private set; }

        [Reactive] public SnapshotOrder SnapshotOrder { get; private set; }

        public IssueChronologicalHistoryViewModel(ILogger logger,
                                                    ISchedulerProvider schedulerProvider,
                                                    IEventTracker eventTracker,
                                                    IErrorTracker errorTracker,
                                                    IIssueContext issueContext,
                                                    IConstantProvider constantProvider,
                                                    INavigationService navigationService,
                                                    IIssueHistoryService issueHistoryService,
                                                    IIssueChronologicalHistoryViewModelDelegate issueChronologicalHistoryViewModelDelegate) : base(logger,
                                                                                                                                                    schedulerProvider,
                                                                                                                                                    eventTracker,
                                                                                                                                                    errorTracker,
                                                                                                                                                    issueContext,
                                                                                                                                                    constantProvider,
                                                                                                                                                    navigationService,
                                                                                                                                                    issueHistoryService)
        {
            issueChronologicalHistoryViewModelDelegate.AssertNotNull(nameof(issueChronologicalHistoryViewModelDelegate));

            _issueChronologicalHistoryViewModelDelegate = issueChronologicalHistoryViewModelDelegate;
            _itemSourceList = new SourceList<IChronologicalItemHistoryViewModel>();

            // Bound in the constructor and disposed with Disposables; ObserveOn keeps every change
            // to ChronologicalItems on the main thread.
            _itemSourceList.Connect()
                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                        .Bind(out _readOnlyItems)
                        .Subscribe()
                        .DisposeWith(Disposables);

            // Sends the chosen mode together with the current order. Example: with mode M1 and
            // order O, executing with M2 passes (M2, O), but SnapshotMode stays M1 until
            // ObserveSettings emits a value with M2.
            _setSnapshotModeCommand = ReactiveCommand.Create((SnapshotMode mode) => {
                _issueChronologicalHistoryViewModelDelegate.TryChangeSettings(Context, new ChronologicalHistorySettings(mode, SnapshotOrder));
            });

            // Mirror of the mode command: keeps the current mode and replaces the order.
            _setSnapshotOrderCommand = ReactiveCommand.Create((SnapshotOrder order) => {
                _issueChronologicalHistoryViewModelDelegate.TryChangeSettings(Context, new ChronologicalHistorySettings(SnapshotMode, order));
            });
        }

        public ReadOnlyObservableCollection<IChronologicalItemHistoryViewModel> ChronologicalItems => _readOnlyItems;

        public ReactiveCommand<SnapshotMode, Unit> SetSnapshotModeCommand => _setSnapshotModeCommand;

        public ReactiveCommand<SnapshotOrder, Unit> SetSnapshotOrderCommand => _setSnapshotOrderCommand;

        protected override void OnFirstActivation()
        {
            // The base call comes first so the snapshot pipeline is already listening to the
            // reload subject when a settings value calls ReloadSnapshots; a reload sent earlier
            // would be lost.
            base.OnFirstActivation();

            // Each settings value sets mode and order before ReloadSnapshots, so the rebuild that
            // the reload triggers reads the new pair. If no snapshot list has arrived yet, the
            // reload produces nothing, and the first list is built when it comes.
            _issueChronologicalHistoryViewModelDelegate.ObserveSettings(Context)
                                                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                                        .Subscribe((ChronologicalHistorySettings settings) => {
                                                            SnapshotMode = settings.SnapshotMode;
                                                            SnapshotOrder = settings.SnapshotOrder;
                                                            _settingsRestored = true;
                                                            ReloadSnapshots();
                                                        })
                                                        .DisposeWith(Disposables);
        }

        protected override void OnSnapshotLoaded(IReadOnlyList<IItemStateSnapshot<IIssueStatusHistory, IIssueFieldHistory>> snapshots)
        {
            // Skips lists that arrive before any settings; they are not lost, because the first
            // settings value reloads the latest list.
            if(!_settingsRestored) {
                return;
            }

            // Replaces all items in one Edit using the current mode and order. If the delegate
            // throws, the list stays empty after Clear and the error is tracked.
            _itemSourceList.Edit((l) => {

                l.Clear();

                try
                {
                    l.AddRange(_issueChronologicalHistoryViewModelDelegate.BuildChronologicalItemHistoryViewModels(Context, snapshots, SnapshotMode, SnapshotOrder));
                }
                catch (Exception e)
                {
                    ErrorTracker.NotifyAndTrackError(e);
                }
            });
        }
    }
}
