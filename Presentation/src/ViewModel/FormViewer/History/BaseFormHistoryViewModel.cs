/*
 * Shared base for the form history screens. It checks its dependencies and offers a back command
 * that records a user event and pops the navigation stack. On first activation it subscribes to
 * the history snapshots of the context's form. The aggregate and throttling time spans for that
 * stream come from the constant provider, and each snapshot list is passed to the abstract
 * OnSnapshotLoaded that subclasses implement.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Business.Contract.Service.ItemHistory;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.FormViewer.History
{
    public abstract class BaseFormHistoryViewModel : ContextualActivableBaseViewModel<IFormContext>
    {
        readonly IConstantProvider _constantProvider;
        readonly INavigationService _navigationService;
        readonly IFormHistoryService _formHistoryService;

        readonly ReactiveCommand<Unit, Unit> _backCommand;

        protected BaseFormHistoryViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, IFormContext formContext, IConstantProvider constantProvider, INavigationService navigationService, IFormHistoryService formHistoryService) : base(logger, schedulerProvider, eventTracker, errorTracker, formContext)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            navigationService.AssertNotNull(nameof(navigationService));
            formHistoryService.AssertNotNull(nameof(formHistoryService));

            _constantProvider = constantProvider;
            _navigationService = navigationService;
            _formHistoryService = formHistoryService;

            // CreateFromTask keeps the command executing until the pop finishes, so repeated taps
            // during navigation do not run it again.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Back");
                    return _navigationService.PopNavigationStackAsync(false);
                }
            );
        }

        public ReactiveCommand<Unit, Unit> BackCommand
        {
            get
            {
                return _backCommand;
            }
        }

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            _formHistoryService.ObserveStateSnapshots(Context.Form, _constantProvider.FormHistoryAggregateTimeSpan, _constantProvider.ItemHistoryThrottelingTimeSpan)
                .Catch<IReadOnlyList<IItemStateSnapshot<IFormStatusHistory, IFormFieldHistory>>, Exception>(e =>
                {
                    // An error is reported and replaced by an empty stream, so the subscription
                    // ends quietly instead of faulting, and no further snapshots arrive after the
                    // failure.
                    ErrorTracker.NotifyAndTrackError(e);
                    return Observable.Empty<IReadOnlyList<IItemStateSnapshot<IFormStatusHistory, IFormFieldHistory>>>();
                })
                .Subscribe(OnSnapshotLoaded)
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Receives each snapshot list; the Catch above handles only errors from the snapshot
        /// stream itself, not ones thrown in this method.
        /// </summary>
        protected abstract void OnSnapshotLoaded(IReadOnlyList<IItemStateSnapshot<IFormStatusHistory, IFormFieldHistory>> snapshots);
    }
}
