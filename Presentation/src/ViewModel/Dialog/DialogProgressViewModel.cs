/*
 * Backs a progress dialog whose title, message, progress value and cancel availability all come
 * from an injected delegate. The constructor wires the cancel command to the delegate's can-cancel
 * stream. Each activation subscribes to the title, message and progress streams and copies their
 * values into reactive properties on the main thread. Cancelling tracks a user event and then
 * calls the delegate's Cancel, so the view model only relays progress that the delegate reports.
 */
using System;
using System.Reactive;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Unit = System.Reactive.Unit;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Reactive.Contract;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Common.Extension;
using Presentation.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;

namespace Presentation.ViewModel.Dialog
{
    public class DialogProgressViewModel : ActivableBaseViewModel
    {
        private readonly IDialogProgressViewModelDelegate _dialogProgressViewModelDelegate;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;

        #region Constructors

        public DialogProgressViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDialogProgressViewModelDelegate dialogProgressViewModelDelegate
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker
        )
        {
            dialogProgressViewModelDelegate.AssertNotNull(nameof(dialogProgressViewModelDelegate));

            _dialogProgressViewModelDelegate = dialogProgressViewModelDelegate;

            // ObserveCanCancel is called inside a factory lambda handed to
            // DeferObservableSubscriptionToFirstActivation, so the constructor does not call it
            // directly. The result is moved to the main thread so that changes to whether the
            // command is enabled reach the UI there.
            var whenCanCancelObservable = this.DeferObservableSubscriptionToFirstActivation(
                () => _dialogProgressViewModelDelegate.ObserveCanCancel()
            ).ObserveOn(this.SchedulerProvider.MainThreadScheduler);
            // ReactiveUI enables this command only while the latest can-cancel value is true. The
            // user event is tracked before the delegate is asked to cancel.
            _cancelCommand = ReactiveCommand.Create(
                () =>
                {
                    EventTracker.UserEvent("Cancel requested");
                    _dialogProgressViewModelDelegate.Cancel();
                },
                whenCanCancelObservable
            );
        }

        #endregion

        #region Properties

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public string Message { get; private set; }

        /// <summary>
        /// Nullable, so the progress stream can carry null as well as a number.
        /// </summary>
        [Reactive]
        public double? Progress { get; private set; }

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        #endregion

        #region Overrides

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Each of these three bindings lasts only for the current activation, because its
            // subscription is added to that activation's disposables. ObserveOn keeps the property
            // changes, and the change notifications they raise, on the main thread.
            this._dialogProgressViewModelDelegate.ObserveTitle()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Title)
                .DisposeWith(disposables);

            this._dialogProgressViewModelDelegate.ObserveMessage()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Message)
                .DisposeWith(disposables);

            this._dialogProgressViewModelDelegate.ObserveProgress()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Progress)
                .DisposeWith(disposables);
        }

        #endregion
    }
}
