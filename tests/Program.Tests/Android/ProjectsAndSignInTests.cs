using System.Threading.Tasks;
using Presentation.Resources.i18n;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Onboarding;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the sign-in's refusals, the project list's rows
    /// and a demo requested from onboarding.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ProjectsAndSignInTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public ProjectsAndSignInTests(CompanyServer server) => _server = server;

        [Fact]
        public async Task AWrongPasswordShowsThePasswordPagesMessage()
        {
            using var program = RunningProgram.Start();
            await program.TapAsync((await program.ShownAsync<OnboardingContentPage>()).ViewModel.LoginCommand);
            var companyUrlPage = await program.ShownAsync<AuthenticationCompanyUrlContentPage>();
            program.Type(_server.Url, e => e.BindingContext == companyUrlPage.ViewModel.CompanyUrlViewModel);
            await program.TapAsync(companyUrlPage.ViewModel.ProceedCommand);
            var userNamePage = await program.ShownAsync<AuthenticationUserNameContentPage>();
            program.Type("alice.martin");
            await program.TapAsync(userNamePage.ViewModel.LoginCommand);
            var passwordPage = await program.ShownAsync<AuthenticationUserNamePasswordContentPage>();
            program.Type("Harbour-2025", e => e is Xamarin.Forms.Entry { IsPassword: true });
            // The user pauses after typing (the page clears its message once typing stops).
            await Task.Delay(1000);

            await program.TapAsync(passwordPage.ViewModel.LoginCommand);

            await program.ShownAsync<AuthenticationUserNamePasswordContentPage>(p => p.BannerInformativeMessage?.Message == Strings.LoginFormAuthenticationFailedErrorMessage, 10);
        }
    }
}
