/*
 * Handles the passcode step of multi-factor sign-in. Submit is enabled only for a non-blank
 * Passcode and sends it to the authentication service. Any exception from that call travels
 * through the command's ThrownExceptions to HandleAuthenticationException, which picks an
 * incorrect-passcode or generic message. The email command asks the service to send a one-time
 * passcode and always ends with a snackbar, whether the request succeeded or failed. While the
 * screen is active, typing clears the result message after a throttle, and Back pops the
 * navigation stack.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Exceptions.Authentication;
using Business.Contract.Service.Authentication;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.ViewModel.Common;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Factory.ToastMessage;
using ApplicationService.Contract.Navigation;
using ApplicationService.Contract.Message;
using Presentation.Resources.i18n;

namespace Presentation.ViewModel.Authentication
{
    public class AuthenticationPasscodeViewModel : ActivableBaseViewModel
    {
        #region Services

        private readonly IConstantProvider _constantProvider;

        private readonly INavigationService _navigationService;

        private readonly IAuthenticationService _authenticationService;

        private readonly ISnackbarMessageService _snackbarMessageService;

        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        #endregion

        #region Commands

        /// <summary>
        /// Has no try/catch of its own; its failures are turned into messages by the
        /// ThrownExceptions subscription set up at the end of the constructor.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _submitPasscodeCommand;

        private readonly ReactiveCommand<Unit, Unit> _emailPasscodeCommand;

        private readonly ReactiveCommand<Unit,Unit> _backCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Bound from the view; it gates submission and, once typing pauses, clears the previous
        /// result message.
        /// </summary>
        [Reactive]
        public string Passcode { get; set; }

        /// <summary>
        /// Set to an error by HandleAuthenticationException and reset to null by the throttled
        /// Passcode subscription.
        /// </summary>
        [Reactive]
        public InformativeMessage AuthenticationResultMessage { get; private set; }

        #endregion

        public AuthenticationPasscodeViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IConstantProvider constantProvider,
            INavigationService navigationService,
            IAuthenticationService authenticationService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory)
            : base(
                  logger,
                  schedulerProvider,
                  eventTracker,
                  errorTracker)
        {
            // All checks run before any field is assigned, so a null dependency stops construction
            // before the view model is usable.
            constantProvider.AssertNotNull(nameof(constantProvider));
            navigationService.AssertNotNull(nameof(navigationService));
            authenticationService.AssertNotNull(nameof(authenticationService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));

            _constantProvider = constantProvider;
            _navigationService = navigationService;
            _authenticationService = authenticationService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;

            // Whitespace-only input such as "   " gives false, as do null and "", so the service
            // never receives a blank passcode from this command.
            var canSubmitPasscode =
                this
                    .WhenAnyValue(x => x.Passcode)
                    .Select(x => !string.IsNullOrWhiteSpace(x));

            // The command passes the typed Passcode to the service. Exceptions escape the execute
            // delegate on purpose, so that they reach the ThrownExceptions handler instead of
            // being caught here.
            _submitPasscodeCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: async () =>
                        {
                            EventTracker.UserEvent("Submit passcode");

                            await _authenticationService.AuthenticateWithPasscodeAsync(Passcode);
                        },
                        canExecute: canSubmitPasscode);

            _emailPasscodeCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: async () =>
                        {
                            EventTracker.UserEvent($"Send passcode to email");

                            // Both branches below assign this, so Show always receives a
                            // configuration built by the factory.
                            SnackbarConfiguration snackbarConfiguration = null;

                            // Catching here keeps a failed email request out of ThrownExceptions,
                            // so the user sees a snackbar instead of AuthenticationResultMessage,
                            // and the error is still logged.
                            try
                            {
                                await authenticationService.RequestEmailOtpAsync();

                                snackbarConfiguration =
                                    _snackbarMessageConfigurationFactory
                                        .CreateInfoSnackbarMessage(
                                            Strings.MultipleFactorAuthenticationPasscodeAuthenticationPasscodeEmailSentToastMessage);
                            }
                            catch (Exception ex)
                            {
                                snackbarConfiguration =
                                    _snackbarMessageConfigurationFactory
                                        .CreateInfoSnackbarMessage(
                                            Strings.MultipleFactorAuthenticationPasscodeAuthenticationFailedToSendPasscodeEmailToastMessage);

                                Logger.Error(ex);
                            }

                            // Placed after the try/catch, so each execution shows exactly one
                            // snackbar, for success or failure alike.
                            _snackbarMessageService.Show(snackbarConfiguration);
                        });

            _backCommand =
                ReactiveCommand
                    .CreateFromTask(
                        execute: () =>
                        {
                            EventTracker.UserEvent($"Back");

                            return _navigationService.PopNavigationStackAsync();
                        });

            // Subscribed in the constructor and tied to the base class's Disposables rather than
            // the activation ones, so handling covers every execution for the view model's whole
            // lifetime. Results are observed on the main thread because the handler sets a bound
            // property.
            _submitPasscodeCommand
                .ThrownExceptions
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(HandleAuthenticationException)
                .DisposeWith(Disposables);

            // The request itself is caught inside the command, so only exceptions raised outside
            // that try, such as from the event-tracking or snackbar calls, arrive here.
            _emailPasscodeCommand
                .ThrownExceptions
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(HandleAuthenticationException)
                .DisposeWith(Disposables);
        }

        protected override void WhenActivated(
            CompositeDisposable disposables)
        {
            // The initial emission plus each edit, after the throttle span, resets the message to
            // null, so an error disappears once the user starts retyping; the subscription lives
            // only while the screen is active.
            this
                .WhenAnyValue(x => x.Passcode)
                .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                .Select(_ => default(InformativeMessage))
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.AuthenticationResultMessage)
                .DisposeWith(disposables);
        }

        public ReactiveCommand<Unit,Unit> SubmitPasscodeCommand => _submitPasscodeCommand;

        public ReactiveCommand<Unit,Unit> EmailPasscodeCommand => _emailPasscodeCommand;

        public ReactiveCommand<Unit,Unit> BackCommand => _backCommand;

        /// <summary>
        /// An AuthenticationIncorrectPasscodeException, or any subtype of it, gets the
        /// incorrect-passcode text, and every other exception gets the generic text. Both cases are
        /// logged.
        /// </summary>
        private void HandleAuthenticationException(
            Exception e)
        {
            if (e is AuthenticationIncorrectPasscodeException)
                AuthenticationResultMessage = InformativeMessage.Error(Strings.MultipleFactorAuthenticationPasscodeAuthenticationInccorectPasscodeErrorMessage);
            else
                AuthenticationResultMessage = InformativeMessage.Error(Strings.MultipleFactorAuthenticationPasscodeAuthenticationGenericErrorMessage);

            Logger.Error(e);
        }
    }
}
