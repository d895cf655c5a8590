/*
 * Runs the first sign-in step: it takes a user name, asks the authentication service how that user
 * must sign in, and carries out that method. Web authentication opens an external sign-in, reads a
 * user id and refresh token from the JSON it returns, and exchanges them for a session. Native
 * passwordless sign-in makes an attempt with an empty password and then pushes an approval-waiting
 * or passcode page. Other native types push the password page, built with the company type and
 * user name. The user name can be typed or set through an input method whose values are copied in
 * on the main thread. Errors are caught inside the command and turned into a page message.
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
using Presentation.ViewModel.Common.InputMethod;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using Newtonsoft.Json;

namespace Presentation.ViewModel.Authentication
{
    /// <summary>
    /// User-name entry page model that picks and starts the sign-in method for the entered user
    /// name.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class AuthenticationUserNameViewModel : ActivableBaseViewModel, IValidatableViewModel
    {
        private readonly IOAuthConfigProvider _oauthConfigProvider;

        private readonly IAuthenticationService _authenticationService;
        private readonly INavigationService _navigationService;

        private readonly IConstantProvider _constantProvider;
        private readonly IWebAuthenticationService _webAuthenticationService;
        /// <summary>
        /// Source of user-name values set by code rather than typed; exposed as UsernameInputMethod
        /// and read in WhenActivated.
        /// </summary>
        private readonly IInputMethod<string> _usernameInputMethod;
        /// <summary>
        /// Builds the password page from the company authentication type and user name; that page's
        /// login switch acts only on Classic and TwoFa.
        /// </summary>
        private readonly Func<CompanyAuthenticationType, string, AuthenticationUserNamePasswordViewModel> _authenticationUserNamePasswordViewModelFactory;
        private readonly Func<AuthenticationPushAuthenticationApprovalWaitingViewModel> _authenticationPushAuthenticationApprovalWaitingViewModelFactory;
        private readonly Func<AuthenticationPasscodeViewModel> _authenticationPasscodeViewModelFactory;
        public ValidationContext ValidationContext { get; } = new ValidationContext();

        public AuthenticationUserNameViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IOAuthConfigProvider oauthConfigProvider,
            IAuthenticationService authenticationService,
            INavigationService navigationService,
            IConstantProvider constantProvider,
            IWebAuthenticationService webAuthenticationService,
            IInputMethod<string> usernameInputMethod,
            Func<CompanyAuthenticationType, string, AuthenticationUserNamePasswordViewModel> authenticationUserNamePasswordViewModelFactory,
            Func<AuthenticationPushAuthenticationApprovalWaitingViewModel> authenticationPushAuthenticationApprovalWaitingViewModelFactory,
            Func<AuthenticationPasscodeViewModel> authenticationPasscodeViewModelFactory) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker)
        {
            oauthConfigProvider.AssertNotNull(nameof(oauthConfigProvider));
            authenticationService.AssertNotNull(nameof(authenticationService));
            navigationService.AssertNotNull(nameof(navigationService));
            constantProvider.AssertNotNull(nameof(constantProvider));
            webAuthenticationService.AssertNotNull(nameof(webAuthenticationService));
            usernameInputMethod.AssertNotNull(nameof(usernameInputMethod));
            authenticationUserNamePasswordViewModelFactory.AssertNotNull(nameof(authenticationUserNamePasswordViewModelFactory));
            authenticationPushAuthenticationApprovalWaitingViewModelFactory.AssertNotNull(nameof(authenticationPushAuthenticationApprovalWaitingViewModelFactory));
            authenticationPasscodeViewModelFactory.AssertNotNull(nameof(authenticationPasscodeViewModelFactory));

            _oauthConfigProvider = oauthConfigProvider;
            _authenticationService = authenticationService;
            _navigationService = navigationService;
            _constantProvider = constantProvider;
            _webAuthenticationService = webAuthenticationService;
            _usernameInputMethod = usernameInputMethod;
            _authenticationUserNamePasswordViewModelFactory = authenticationUserNamePasswordViewModelFactory;
            _authenticationPushAuthenticationApprovalWaitingViewModelFactory = authenticationPushAuthenticationApprovalWaitingViewModelFactory;
            _authenticationPasscodeViewModelFactory = authenticationPasscodeViewModelFactory;

            // Uses the same check as the password page: null or empty passes so no hint shows, 1
            // to 4 characters fails with the too-short message, and 5 or more passes. For "bob",
            // (3 < 5) == false is false, so the rule fails.
            UserNameRule = this.ValidationRule(
                viewModel => viewModel.UserName,
                userName => userName?.Length > 0 == false || userName?.Length < 5 == false,
                userName => Strings.AuthenticationUserNamePasswordUserNameTooShortErrorMessage);

            // Has no message and rejects only the empty value, so the command stays disabled until
            // the user name has at least 5 characters.
            IObservable<bool> userNameValid =
                this.WhenAnyValue(x => x.UserName)
                    .Select(x => !string.IsNullOrEmpty(x));

            this.ValidationRule(userNameValid, string.Empty);

            // Unlike the password page, failures are caught inside the task and handled directly,
            // so ThrownExceptions is not used. The can-execute stream is passed without ObserveOn.
            _loginCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    try
                    {
                        EventTracker.UserEvent($"Submit credential with email {{ {UserName} }}");

                        // Clears the previous result before the new attempt, so an old error is
                        // not left showing while the lookup runs.
                        LoginResultMessage = null;

                        // The returned method decides the whole path. A type outside the two
                        // handled cases reaches default and the command ends without navigating or
                        // showing a message.
                        var authenticationMethod = await _authenticationService.GetUsersAuthenticationMethodAsync(UserName);

                        switch (authenticationMethod.AuthenticationType)
                        {
                            case AuthenticationType.WebAuthentication:
                                // If the method object does not implement the web interface, the
                                // case ends silently with no sign-in.
                                if (authenticationMethod is IWebAuthenticationMethod webAuthenticationMethod)
                                {
                                    var webAuthenticationResult = await _webAuthenticationService.AuthenticateAsync(webAuthenticationMethod.WebAuthenticationUrl);
                                    // Json.NET matches the mapper's property names to JSON keys
                                    // without regard to case. A missing key leaves that property
                                    // null, and the null is passed on to
                                    // AuthenticateWithRefreshTokenAsync.
                                    AuthenticationInfoJsonMapper authenticationInfoMapper = JsonConvert
                                        .DeserializeObject<AuthenticationInfoJsonMapper>(webAuthenticationResult.JsonAuthenticationResult);
                                    await _authenticationService.AuthenticateWithRefreshTokenAsync(authenticationInfoMapper.RefreshToken, authenticationInfoMapper.UserId, _oauthConfigProvider.OAuthClientId);
                                }
                                break;
                            case AuthenticationType.RDriveNativeAuthentication:
                                if (authenticationMethod is IRDriveAuthenticationMethod rdriveAuthenticationMethod)
                                {
                                    // Passwordless companies skip the password page: the attempt
                                    // is made right away with an empty password.
                                    if (rdriveAuthenticationMethod.CompanyAuthenticationType == CompanyAuthenticationType.Passwordless)
                                    {
                                        var approvalRequired = await _authenticationService.AttemptToAuthenticateAsync(UserName, string.Empty, _oauthConfigProvider.OAuthClientId);
                                        // True pushes the approval-waiting page and false the
                                        // passcode page, each passed as a factory.
                                        if (approvalRequired)
                                        {
                                            await _navigationService.PushToNavigationStackAsync(_authenticationPushAuthenticationApprovalWaitingViewModelFactory);
                                        }
                                        else
                                        {
                                            await _navigationService.PushToNavigationStackAsync(_authenticationPasscodeViewModelFactory);
                                        }
                                    }
                                    else
                                    {
                                        // Here an instance is built now with the company type and
                                        // this page's user name, and that type becomes the
                                        // password page's switch value.
                                        await _navigationService.PushToNavigationStackAsync(_authenticationUserNamePasswordViewModelFactory.Invoke(rdriveAuthenticationMethod.CompanyAuthenticationType, UserName));
                                    }
                                }
                                break;
                            default:
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        // Every exception from the steps above, including JSON and navigation
                        // failures, ends up here and becomes a page message.
                        HandleAuthenticationException(ex);
                    }
                },
                this.IsValid()
            );

            // Pops back without any validation or tracking beyond the user event.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            });
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Skip(1) drops the value emitted on subscribe, so activating the page does not clear
            // a message already shown. After that, each change clears the message once input is
            // quiet for the throttle span.
            this.WhenAnyValue(x => x.UserName)
                .Skip(1)
                .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                .Select(_ =>
                {
                    return default(InformativeMessage);
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.LoginResultMessage)
                .DisposeWith(disposables);

            // Since we're doing programmatic updates on Username field,
            // we need to subscribe data and manually update the value.
            _usernameInputMethod.Data.Subscribe(x =>
            {
                // Only the second tuple element is used as the user name. Setting it raises the
                // same notifications as typing, so validation and message clearing react to it
                // too.
                SchedulerProvider.ExecuteOnMainThreadImmediatly(() => UserName = x.Item2);
            })
            .DisposeWith(disposables);
        }

        [Reactive]
        public string UserName { get; internal set; }

        public ValidationHelper UserNameRule { get; private set; }

        public IInputMethod<string> UsernameInputMethod => _usernameInputMethod;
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
        /// For this method, the handled exceptions are:
        ///  - <see cref="AuthenticationIncorrectUserNameOrPasswordException"/>
        ///  - <see cref="WebAuthenticationFailedException"/>
        /// </remarks>
        private void HandleAuthenticationException(Exception e)
        {
            // Credential rejection is logged at info level, gets its own message, and is not
            // error-tracked.
            if (e is AuthenticationIncorrectUserNameOrPasswordException)
            {
                Logger.Info("Authentication failed.");

                LoginResultMessage = InformativeMessage.Error(
                    Strings.LoginFormAuthenticationFailedErrorMessage);

                return;
            }
            // A failed external sign-in is logged as info and as an error with the exception,
            // shows the web-specific message, and is still not sent to the error tracker.
            if (e is WebAuthenticationFailedException)
            {
                Logger.Info("WebAuthentication failed.");
                Logger.Error(e);

                LoginResultMessage = InformativeMessage.Error(
                    Strings.LoginFormWebAuthenticationFailedErrorMessage);

                return;
            }

            // Anything else, such as a network or deserialization error, gets the generic message
            // and is reported to the error tracker.
            LoginResultMessage = InformativeMessage.Error(Strings.LoginFormGenericErrorMessage);
            ErrorTracker.TrackError(e);
        }
        /// <summary>
        /// Target shape for the web sign-in JSON result; only these two values are read from it,
        /// and both go straight into the refresh-token sign-in.
        /// </summary>
        private class AuthenticationInfoJsonMapper
        {
            public string UserId { get; set; }

            public string RefreshToken { get; set; }
        }
    }
}
