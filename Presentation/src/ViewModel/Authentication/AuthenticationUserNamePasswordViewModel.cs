/*
 * Runs the password step of sign-in for a user name that an earlier step has already fixed. The
 * constructor sets up password validation, and that validation gates the login command. The
 * command's branch is chosen by the company authentication type passed in. The classic type signs
 * in directly. The two-factor type sends the first factor and then pushes either an
 * approval-waiting page or a passcode page. Failures reach a handler on the main thread, which
 * turns them into a message shown on the page. While the page is active, the message is cleared
 * once typing stops.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Exceptions.Authentication;
using Business.Contract.Model.Company;
using Business.Contract.Service.Authentication;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using ApplicationService.Contract.Authentication;
using ApplicationService.Contract.Navigation;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using Presentation.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;

namespace Presentation.ViewModel.Authentication
{
    /// <summary>
    /// Password-entry page model, built with the company authentication type and user name that
    /// decide how the login command signs in.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class AuthenticationUserNamePasswordViewModel : ActivableBaseViewModel, IValidatableViewModel
    {
        private readonly IOAuthConfigProvider _oauthConfigProvider;

        private readonly IAuthenticationService _authenticationService;
        private readonly INavigationService _navigationService;

        private readonly IConstantProvider _constantProvider;
        private readonly Func<AuthenticationPushAuthenticationApprovalWaitingViewModel> _authenticationPushAuthenticationApprovalWaitingViewModelFactory;
        private readonly Func<AuthenticationPasscodeViewModel> _authenticationPasscodeViewModelFactory;

        /// <summary>
        /// Read only by the login command's switch: Classic and TwoFa each trigger a call, and any
        /// other value makes the command finish without calling anything.
        /// </summary>
        private readonly CompanyAuthenticationType _companyAuthenticationType;
        /// <summary>
        /// Backs the read-only UserName, so only Password can change on this page.
        /// </summary>
        private readonly string _username;

        /// <summary>
        /// Collects both rules added in the constructor, and IsValid() combines them to gate the
        /// login command.
        /// </summary>
        public ValidationContext ValidationContext { get; } = new ValidationContext();

        public AuthenticationUserNamePasswordViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IOAuthConfigProvider oauthConfigProvider,
            IAuthenticationService authenticationService,
            INavigationService navigationService,
            IConstantProvider constantProvider,
            Func<AuthenticationPushAuthenticationApprovalWaitingViewModel> authenticationPushAuthenticationApprovalWaitingViewModelFactory,
            Func<AuthenticationPasscodeViewModel> authenticationPasscodeViewModelFactory,
            CompanyAuthenticationType companyAuthenticationType,
            string username) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
        {
            oauthConfigProvider.AssertNotNull(nameof(oauthConfigProvider));
            authenticationService.AssertNotNull(nameof(authenticationService));
            navigationService.AssertNotNull(nameof(navigationService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            authenticationPushAuthenticationApprovalWaitingViewModelFactory.AssertNotNull(nameof(authenticationPushAuthenticationApprovalWaitingViewModelFactory));
            authenticationPasscodeViewModelFactory.AssertNotNull(nameof(authenticationPasscodeViewModelFactory));

            _companyAuthenticationType = companyAuthenticationType;
            _username = username;

            _oauthConfigProvider = oauthConfigProvider;
            _authenticationService = authenticationService;
            _navigationService = navigationService;
            _constantProvider = constantProvider;
            _authenticationPushAuthenticationApprovalWaitingViewModelFactory = authenticationPushAuthenticationApprovalWaitingViewModelFactory;
            _authenticationPasscodeViewModelFactory = authenticationPasscodeViewModelFactory;

            // Shows a message only for 1 to 4 characters. Null or empty passes this rule, so the
            // hint stays hidden before typing. For "abc", (3 > 0) == false is false and (3 < 5) ==
            // false is false, so the rule fails. For "abcde", (5 < 5) == false is true, so it
            // passes.
            PasswordRule = this.ValidationRule(
                viewModel => viewModel.Password,
                pwd => pwd?.Length > 0 == false || pwd?.Length < 5 == false, // check more than 4 chars
                pwd => Strings.AuthenticationUserNamePasswordPasswordTooShortErrorMessage);

            // Covers the empty case the rule above lets through. It has no message, so it blocks
            // the login command without showing text; together the two rules make the form valid
            // only at 5 or more characters.
            IObservable<bool> passwordValid =
                this.WhenAnyValue(x => x.Password)
                    .Select(x => !string.IsNullOrEmpty(x));

            this.ValidationRule(passwordValid, string.Empty);

            // The can-execute stream from the validation context is moved to the main thread
            // before the command uses it to enable or disable itself.
            _loginCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent($"Submit credential with email {{ {UserName} }}");

                    var authenType = _companyAuthenticationType;

                    switch (authenType)
                    {
                        case CompanyAuthenticationType.Classic:
                            await _authenticationService.AuthenticateWithPasswordAsync(UserName, Password, _oauthConfigProvider.OAuthClientId);
                            break;

                        case CompanyAuthenticationType.TwoFa:
                            // Sends the user name and password as the first factor. The returned
                            // flag decides which second-factor page comes next.
                            var approvalRequired = await _authenticationService.AttemptToAuthenticateAsync(UserName, Password, _oauthConfigProvider.OAuthClientId);

                            Logger.Info($"First factor of {authenType} authentication sucessful.");

                            // True pushes the page that waits for approval, and false pushes the
                            // passcode entry page; both are pushed as factories, not as ready
                            // instances.
                            if (approvalRequired)
                            {
                                await _navigationService.PushToNavigationStackAsync(_authenticationPushAuthenticationApprovalWaitingViewModelFactory);
                            }
                            else
                            {
                                await _navigationService.PushToNavigationStackAsync(_authenticationPasscodeViewModelFactory);
                            }
                            break;
                    }
                },
                this.IsValid().ObserveOn(SchedulerProvider.MainThreadScheduler)
            );
            // Exceptions from the command's task come out on this stream instead of being thrown,
            // so without this subscription a failed sign-in would show no message. The
            // subscription lives as long as the base class's Disposables, not just one activation.
            _loginCommand.ThrownExceptions
                         .ObserveOn(SchedulerProvider.MainThreadScheduler)
                         .Subscribe(HandleAuthenticationException)
                         .DisposeWith(Disposables);

            // Leaves the page by popping the navigation stack, with no validation gate.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            });
        }

        /// <summary>
        /// Each time the page is activated, a throttled stream resets LoginResultMessage to its
        /// default (null) once UserName and Password stop changing for the configured span. Because
        /// WhenAnyValue also emits the current values on subscribe, any message left from before is
        /// cleared one throttle span after activation.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            this.WhenAnyValue(x => x.UserName, x => x.Password)
                .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                .Select(_ =>
                {
                    return default(InformativeMessage);
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.LoginResultMessage)
                .DisposeWith(disposables);
        }

        public string UserName
        {
            get { return _username; }
        }
        /// <summary>
        /// [Reactive] raises change notifications, which drive both validation rules and the
        /// message-clearing stream in WhenActivated.
        /// </summary>
        [Reactive]
        public string Password { get; set; }

        public ValidationHelper PasswordRule { get; private set; }

        /// <summary>
        /// Set by the exception handler and reset by the throttled stream; null means no message is
        /// shown.
        /// </summary>
        [Reactive]
        public InformativeMessage LoginResultMessage { get; private set; }

        private readonly ReactiveCommand<Unit, Unit> _loginCommand;
        public ReactiveCommand<Unit, Unit> LoginCommand
        {
            get { return _loginCommand; }
        }

        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        /// <summary>
        /// Shows the error message from exception occured while perfoming LoginCommand. 
        /// </summary>
        /// <remarks>
        /// For this method, the handled exception is:
        ///  - <see cref="AuthenticationIncorrectUserNameOrPasswordException"/>
        /// </remarks>
        private void HandleAuthenticationException(Exception e)
        {
            // A wrong user name or password is logged at info level and gets its own message. It
            // is not sent to the error tracker, because it is an expected outcome.
            if (e is AuthenticationIncorrectUserNameOrPasswordException)
            {
                Logger.Info("Authentication failed.");

                LoginResultMessage = InformativeMessage.Error(
                    Strings.LoginFormAuthenticationFailedErrorMessage);

                return;
            }

            // Any other exception gets the generic message and is reported to the error tracker.
            LoginResultMessage = InformativeMessage.Error(Strings.LoginFormGenericErrorMessage);
            ErrorTracker.TrackError(e);
        }
    }
}
