/*
 * Tests the sign-in flow across the user name screen and the password screen. Authentication and
 * navigation are Stub proxies. The screen factories handed to the view models only record what was
 * asked for and return null. The navigation stub invokes any pushed factory, so pushing a screen
 * moves those counters. The OAuth client id "client" comes back as the third argument of every
 * authentication call the tests check.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Authentication;
using ApplicationService.Contract.Navigation;
using Business.Contract.Exceptions.Authentication;
using Business.Contract.Model.Company;
using Business.Contract.Service.Authentication;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.ViewModel.Authentication;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Common.InputMethod;
using Program.Tests.Common;
using ReactiveUI.Validation.Extensions;
using Xunit;

namespace Program.Tests.Presentation.ViewModel
{
    public class SignInViewModelTests
    {
        private readonly Stub<IAuthenticationService> _authentication = Stub<IAuthenticationService>.Create();
        private readonly Stub<INavigationService> _navigation = Stub<INavigationService>.Create();
        private readonly Stub<IOAuthConfigProvider> _oauth = Stub<IOAuthConfigProvider>.Create().Returns("get_OAuthClientId", "client");
        /// <summary>
        /// Count how often the approval and passcode screen factories run; both start at zero.
        /// </summary>
        private int _passcodeScreens, _approvalScreens;
        /// <summary>
        /// Set by the password screen factory to the company type and user name it got; it stays
        /// null if that screen is never requested.
        /// </summary>
        private (CompanyAuthenticationType Type, string UserName)? _passwordScreen;

        /// <summary>
        /// xUnit makes a new instance of this class for each test, so the stubs, counters and this
        /// navigation behaviour start fresh every time.
        /// </summary>
        public SignInViewModelTests()
        {
            // Like the application's navigation service, a pushed factory is invoked.
            _navigation.On["PushToNavigationStackAsync"] = args => { (args[0] as Delegate)?.DynamicInvoke(); return Task.CompletedTask; };
        }

        /// <summary>
        /// The input stub emits the given name once. The view model is activated before it is
        /// returned, so its subscriptions are in place before LoginCommand runs.
        /// </summary>
        private AuthenticationUserNameViewModel UserNameScreen(string userName)
        {
            var input = Stub<IInputMethod<string>>.Create();
            // Observable.Return emits synchronously and completes. With the immediate scheduler,
            // the name is set during activation.
            input.Returns("get_Data", Observable.Return<(IInputMethod<string>, string)>((input.Object, userName)));
            var vm = new AuthenticationUserNameViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(),
                Stub<IEventTracker>.Create().Object, Stub<IErrorTracker>.Create().Object, _oauth.Object, _authentication.Object,
                // The message clears a typing pause after the name changes: here the login comes first.
                _navigation.Object, Stub<IConstantProvider>.Create().Returns("get_TextInputFilteringThrottleTimeSpan", TimeSpan.FromHours(1)).Object,
                Stub<IWebAuthenticationService>.Create().Object, input.Object,
                (type, name) => { _passwordScreen = (type, name); return null; },
                () => { _approvalScreens++; return null; }, () => { _passcodeScreens++; return null; });
            vm.Activator.Activate();
            return vm;
        }

        /// <summary>
        /// Always for user "alice". Unlike UserNameScreen, this view model is not activated.
        /// </summary>
        private AuthenticationUserNamePasswordViewModel PasswordScreen(CompanyAuthenticationType type) =>
            new AuthenticationUserNamePasswordViewModel(new RecordingLogger(), new ImmediateSchedulerProvider(),
                Stub<IEventTracker>.Create().Object, Stub<IErrorTracker>.Create().Object, _oauth.Object, _authentication.Object,
                _navigation.Object, Stub<IConstantProvider>.Create().Object,
                () => { _approvalScreens++; return null; }, () => { _passcodeScreens++; return null; }, type, "alice");

        /// <summary>
        /// Makes the account use native authentication with the given company type. The lookup
        /// answers with an already completed task.
        /// </summary>
        private void SignInMethod(CompanyAuthenticationType type)
        {
            // Both type properties are answered by getter name, as Stub dispatches on method
            // names.
            var method = Stub<IRDriveAuthenticationMethod>.Create()
                .Returns("get_AuthenticationType", AuthenticationType.RDriveNativeAuthentication)
                .Returns("get_CompanyAuthenticationType", type);
            _authentication.Returns("GetUsersAuthenticationMethodAsync", Task.FromResult<IUserAuthenticationMethod>(method.Object));
        }

        [Fact]
        public async Task CompanyWithPasswordsOpensThePasswordScreenForTheUser()
        {
            SignInMethod(CompanyAuthenticationType.Classic);
            var vm = UserNameScreen("alice");

            await vm.LoginCommand.Execute();

            // A Classic company leads to the password screen, built for the typed name, and the
            // last navigation call is the push that ran the factory.
            Assert.Equal((CompanyAuthenticationType.Classic, "alice"), _passwordScreen);
            Assert.Equal("PushToNavigationStackAsync", _navigation.Calls[^1].Name);
        }

        [Fact]
        public async Task PasswordlessSignInTriesAnEmptyPasswordThenWaitsForApproval()
        {
            SignInMethod(CompanyAuthenticationType.Passwordless);
            // A true answer from the empty-password attempt sends the flow to the approval screen.
            _authentication.Returns("AttemptToAuthenticateAsync", Task.FromResult(true));

            await UserNameScreen("alice").LoginCommand.Execute();

            // The arguments are the user name, an empty password, the client id and null.
            Assert.Equal(new object[] { "alice", string.Empty, "client", null }, _authentication.Call("AttemptToAuthenticateAsync"));
            Assert.Equal((1, 0), (_approvalScreens, _passcodeScreens));
            Assert.Null(_passwordScreen);
        }

        [Fact]
        public async Task RejectedUserNameShowsAnErrorInsteadOfFailing()
        {
            // The lookup fails with a faulted task, not a thrown exception, so the error reaches
            // the command's awaited path.
            _authentication.On["GetUsersAuthenticationMethodAsync"] = _ => Task.FromException<IUserAuthenticationMethod>(new AuthenticationIncorrectUserNameOrPasswordException("rejected", null));
            var vm = UserNameScreen("alice");

            await vm.LoginCommand.Execute();

            // The rejection is shown as an Error-level message, and awaiting the command does not
            // throw.
            Assert.Equal(MessageLevel.Error, vm.LoginResultMessage.Level);
        }

        /// <summary>
        /// Null, empty and four-character names are invalid; five characters is the smallest valid
        /// length.
        /// </summary>
        [Theory]
        [InlineData(null, false)]
        [InlineData("", false)]
        [InlineData("abcd", false)]
        [InlineData("abcde", true)]
        public void UserNameMustBeGivenAndAtLeastFiveCharactersLong(string userName, bool valid)
        {
            // Takes the first validity value that IsValid emits after the name was set during
            // activation.
            Assert.Equal(valid, UserNameScreen(userName).IsValid().FirstAsync().Wait());
        }

        [Fact]
        public async Task ClassicCompanySignsInWithThePassword()
        {
            var vm = PasswordScreen(CompanyAuthenticationType.Classic);
            vm.Password = "secret";

            await vm.LoginCommand.Execute();

            // A Classic company signs in directly with the typed password and never navigates.
            Assert.Equal(new object[] { "alice", "secret", "client", null }, _authentication.Call("AuthenticateWithPasswordAsync"));
            Assert.Empty(_navigation.Calls);
        }

        [Fact]
        public async Task TwoFactorCompanyAsksForThePasscodeWhenNoApprovalIsNeeded()
        {
            // A false answer means no approval is pending, so the passcode screen is requested
            // instead.
            _authentication.Returns("AttemptToAuthenticateAsync", Task.FromResult(false));
            var vm = PasswordScreen(CompanyAuthenticationType.TwoFa);
            vm.Password = "secret";

            await vm.LoginCommand.Execute();

            Assert.Equal((0, 1), (_approvalScreens, _passcodeScreens));
            // The two-factor path never reaches the plain password sign-in.
            Assert.DoesNotContain(_authentication.Calls, c => c.Name == "AuthenticateWithPasswordAsync");
        }

        [Fact]
        public void PasswordChangeReachesValidation()
        {
            var vm = PasswordScreen(CompanyAuthenticationType.Classic);
            // Replay(1) with Connect subscribes at once and keeps the latest validity, so each
            // FirstAsync reads the state after the preceding Password change.
            var valid = vm.IsValid().Replay(1);
            using var connection = valid.Connect();

            vm.Password = "abcd";
            Assert.False(valid.FirstAsync().Wait());
            vm.Password = "abcde";
            Assert.True(valid.FirstAsync().Wait());
        }
    }
}
