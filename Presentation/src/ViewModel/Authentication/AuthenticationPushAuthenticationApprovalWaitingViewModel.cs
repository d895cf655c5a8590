/*
 * Shown while sign-in waits for the user to approve a push notification. On every activation it
 * starts a background wait on the authentication service with a fresh cancellation token, and
 * cancels that token when the activation disposables are disposed. The user can instead push the
 * passcode screen or pop back, both through the navigation service. This view model takes no
 * further action when the wait completes.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using Business.Contract.Service.Authentication;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.Authentication
{
    public class AuthenticationPushAuthenticationApprovalWaitingViewModel : ActivableBaseViewModel
    {
        #region Service

        private readonly INavigationService _navigationService;

        private readonly IAuthenticationService _authenticationService;

        /// <summary>
        /// Handed uncalled to the navigation service when the user chooses the passcode route.
        /// </summary>
        private readonly Func<AuthenticationPasscodeViewModel> _authenticationPasscodeViewModelFactory;

        #endregion

        #region Commands

        private readonly ReactiveCommand<Unit, Unit> _usePasscodeCommand;

        private readonly ReactiveCommand<Unit, Unit> _backCommand;

        #endregion

        public AuthenticationPushAuthenticationApprovalWaitingViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IAuthenticationService authenticationService,
            Func<AuthenticationPasscodeViewModel> authenticationPasscodeViewModelFactory)
            : base(
                  logger,
                  schedulerProvider,
                  eventTracker,
                  errorTracker)
        {
            // The checks run before assignment, so a null dependency fails construction.
            navigationService.AssertNotNull(nameof(navigationService));
            authenticationService.AssertNotNull(nameof(authenticationService));
            authenticationPasscodeViewModelFactory.AssertNotNull(nameof(authenticationPasscodeViewModelFactory));

            _navigationService = navigationService;
            _authenticationService = authenticationService;
            _authenticationPasscodeViewModelFactory = authenticationPasscodeViewModelFactory;

            _usePasscodeCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: () =>
                        {
                            EventTracker.UserEvent("Use passcode");

                            return _navigationService.PushToNavigationStackAsync(_authenticationPasscodeViewModelFactory);
                        });

            _backCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: () =>
                        {
                            EventTracker.UserEvent("Back");

                            return _navigationService.PopNavigationStackAsync();
                        });
        }

        protected override void WhenActivated(
            CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // A new source on each activation means a later activation starts its own wait, and
            // cancelling an earlier one does not affect it.
            var cts = new CancellationTokenSource();

            // Task.Run starts the wait on the thread pool without awaiting it, so activation
            // returns immediately while the service waits in the background.
            Task
                .Run(async () =>
                {
                    await _authenticationService.WaitPushAuthenticationApprovalAsync(cts.Token);
                });

            // Registered with the activation disposables, so deactivating the screen, for example
            // by pushing the passcode screen or going back, logs and then signals the token passed
            // to the service.
            Disposable
                .Create(() =>
                {
                    Logger.Debug($"Cancelled waiting push authentication approval.");

                    cts.Cancel();
                })
                .DisposeWith(disposables);
        }

        public ReactiveCommand<Unit, Unit> UsePasscodeCommand => _usePasscodeCommand;

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;
    }
}
