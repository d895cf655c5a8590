/*
 * Drives the running Android program end to end against a CompanyServer fixture that every test in
 * the class shares. Each test starts a fresh RunningProgram, acts through view-model commands and
 * typed input in the order the screens appear, and ends by waiting for a particular content page.
 * The Collection attribute puts these tests in the same xUnit collection as InputPopupTests, so
 * xUnit never runs the two classes in parallel. Helpers such as DownloadAsync, SignInAsync and
 * PickAsync come from RunningProgram, and the tests only compose them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ApplicationService.PushNotification.Native.Service;
using Data.RestApi.Service.Demo;
using Firebase.Messaging;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Project;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Demo;
using TalreRen.Forms.View.Onboarding;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using Xamarin.Forms;
using Xunit;
using static Presentation.ViewModel.Demo.RequestForDemoViewModel;
using Bundle = Android.OS.Bundle;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the sign-in's refusal, a project downloaded
    /// from its row, and a demo requested from onboarding, opened once synchronised.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ProjectsAndSignInTests : IClassFixture<CompanyServer>
    {
        /// <summary>
        /// xUnit creates this fixture once for the class and hands the same instance to every test,
        /// so all four tests talk to the same server URL.
        /// </summary>
        private readonly CompanyServer _server;

        public ProjectsAndSignInTests(CompanyServer server) => _server = server;

        [Fact]
        public async Task ADownloadedProjectOpensFromItsRow()
        {
            // The using declaration disposes the program when the test ends, including when an
            // await throws.
            using var program = RunningProgram.Start();
            // The server's project must be on the device before any project row can be tapped.
            await program.DownloadAsync(_server.Url);

            // The selector chooses which command on the row's view model gets tapped.
            await program.TapRowAsync(r => r.OpenProjectCommand);

            // The test passes only when the launch pad page appears within ShownAsync's wait.
            await program.ShownAsync<ProjectLaunchPadContentPage>();
        }

        [Fact]
        public async Task ASignInApprovalPushReceivedInTheForegroundShowsTheApprovalPage()
        {
            using var program = RunningProgram.Start();
            // Signs in with credentials the server accepts, so the push below arrives for a
            // signed-in user.
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");

            // Builds the push payload as an Android Bundle, the shape that RemoteMessage wraps. It
            // carries an attempt id and a location.
            var message = new Bundle();
            message.PutString("attemptId", "attempt-1");
            message.PutString("location", "Lisbon, Portugal");
            // Hands the message straight to the interceptor, the way the messaging service
            // delivers a push that arrives while the app is in front.
            new FirebaseMessagingServiceInterceptor().OnMessageReceived(new RemoteMessage(message));

            // The longer ten-second wait allows for the push handling that must run before the
            // approval page is shown.
            await program.ShownAsync<AuthenticationPushAuthenticationApprovalContentPage>(seconds: 10);
        }

        [Fact]
        public async Task AWrongPasswordShowsThePasswordPagesMessage()
        {
            using var program = RunningProgram.Start();
            // Starts from onboarding's login command instead of a helper, so that each screen of
            // the sign-in flow is awaited in turn.
            await program.TapAsync((await program.ShownAsync<OnboardingContentPage>()).ViewModel.LoginCommand);
            var companyUrlPage = await program.ShownAsync<AuthenticationCompanyUrlContentPage>();
            // Of the page's inputs, only the one bound to the company URL view model receives the
            // server URL.
            program.Type(_server.Url, e => e.BindingContext == companyUrlPage.ViewModel.CompanyUrlViewModel);
            await program.TapAsync(companyUrlPage.ViewModel.ProceedCommand);
            var userNamePage = await program.ShownAsync<AuthenticationUserNameContentPage>();
            // With no predicate, the text goes to the user name page's input.
            program.Type("alice.martin");
            await program.TapAsync(userNamePage.ViewModel.LoginCommand);
            var passwordPage = await program.ShownAsync<AuthenticationUserNamePasswordContentPage>();
            // This password differs from the one the sign-in test uses, so the server refuses it.
            // The predicate targets the password entry.
            program.Type("Harbour-2025", e => e is Entry { IsPassword: true });
            await Task.Delay(1000);

            await program.TapAsync(passwordPage.ViewModel.LoginCommand);

            // Success means staying on the same password page. The wait lasts up to ten seconds
            // for that page's banner message to equal the localised authentication-failure string.
            await program.ShownAsync<AuthenticationUserNamePasswordContentPage>(p => p.BannerInformativeMessage?.Message == Strings.LoginFormAuthenticationFailedErrorMessage, 10);
        }

        [Fact]
        public async Task ADemoRequestedFromOnboardingSignsTheNewUserInAndOpensTheDemoProjectOnceSynchronised()
        {
            // Set before the program starts, so the demo project service reads the fixture's URL
            // from this environment setting.
            Environment.SetEnvironmentVariable(RestApiDemoProjectService.DemoServerUrlSetting, _server.Url);
            using var program = RunningProgram.Start();
            await program.TapAsync((await program.ShownAsync<OnboardingContentPage>()).ViewModel.DemoCommand);
            var form = (await program.ShownAsync<RequestForDemoContentPage>()).ViewModel;
            // The form's inputs are told apart by their localised placeholders, so these checks
            // follow the current language's strings.
            program.Type("Dana Reyes", e => (e as Entry)?.Placeholder == Strings.RequestForDemoFormInputNamePlaceHolder);
            program.Type("Reyes Build", e => (e as Entry)?.Placeholder == Strings.RequestForDemoFormInputCompanyNamePlaceHolder);
            program.Type("dana@reyes.example", e => (e as Entry)?.Placeholder == Strings.RequestForDemoFormInputEmailAddressPlaceHolder);
            // Each picker opens a page of options, and PickAsync chooses the shown option by its
            // text.
            await program.TapAsync(form.PickCountryCommand);
            await program.PickAsync("United Kingdom (+44)");
            // Waiting until Country is set confirms that the choice reached the form's view model
            // before the next field is filled.
            await program.ShownAsync<RequestForDemoContentPage>(_ => form.Country != null);
            // Only the phone entry uses the telephone keyboard, which is how it is found.
            program.Type("+44 20 7946 0958", e => (e as Entry)?.Keyboard == Keyboard.Telephone);
            await program.TapAsync(form.PickIndustryCommand);
            await program.PickAsync("Construction");
            await program.ShownAsync<RequestForDemoContentPage>(_ => form.Industry != null);
            await program.TapAsync(form.PickUseCasesCommand);
            await program.PickAsync("Quality assurance");
            // The multi-picker does not close on a choice. Its SetCommand, taken from the view
            // model of the page on top, confirms the selection.
            await program.TapAsync(((MultiPickerViewModel<UseCaseOptionViewModel>)program.Top.BindingContext).SetCommand);
            // At least one selected use case shows that the confirmed choice reached the form.
            await program.ShownAsync<RequestForDemoContentPage>(_ => form.SelectedUseCases.Any());
            await Task.Delay(500);

            await program.TapAsync(form.RequestDemoAccountCommand);
            // After the request, the program asks how to proceed, and the offline-mode option is
            // chosen.
            await program.PickOfflineModeAsync();

            // Once synchronised, the demo project (the only one the list shows) opens for the new user.
            await program.ShownAsync<ProjectLaunchPadContentPage>(seconds: 90);
        }
    }
}
