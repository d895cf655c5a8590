using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Data.RestApi.Service.Demo;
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

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the sign-in's refusal, a project downloaded
    /// from its row, and a demo requested from onboarding.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ProjectsAndSignInTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public ProjectsAndSignInTests(CompanyServer server) => _server = server;

        /// <summary>The row of the project list shown once its command given can run (the list makes new rows as the projects change).</summary>
        private static async Task<ProjectViewModel> RowAsync(RunningProgram program, Func<ProjectViewModel, ICommand> command, int seconds = 30)
        {
            ProjectViewModel Row() => program.Views.Select(v => v.BindingContext).OfType<ProjectViewModel>().FirstOrDefault();
            await program.ShownAsync<ProjectListContentPage>(_ => Row() is { } row && command(row).CanExecute(null), seconds);
            return Row();
        }

        /// <summary>Taps the offline mode of the synchronization mode picker that a first download shows.</summary>
        private static async Task PickOfflineModeAsync(RunningProgram program)
        {
            await program.ShownAsync<ProjectSynchronizationModePickerPopupContentPage>();
            program.Views.OfType<TapGestureRecognizer>().Single(g => (g.CommandParameter as ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption)?.Id == "offlineModeId").SendTapped(null);
        }

        /// <summary>Taps the option labelled so in the picker on top, once it shows it.</summary>
        private static async Task PickAsync(RunningProgram program, string text)
        {
            await program.ShownAsync<Page>(_ => program.Views.OfType<Label>().Any(l => l.Text == text));
            // A user reads the list before picking: the picker has taken its selection up by then.
            await Task.Delay(500);
            var option = program.Views.OfType<Label>().First(l => l.Text == text).BindingContext;
            var options = program.Views.OfType<CollectionView>().First(c => c.ItemsSource.Cast<object>().Contains(option));
            if (options.SelectionMode == SelectionMode.Multiple)
                options.SelectedItems.Add(option);
            else
                options.SelectedItem = option;
        }

        [Fact]
        public async Task ADownloadedProjectOpensFromItsRow()
        {
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");

            await program.TapAsync((await RowAsync(program, r => r.DownloadProjectCommand)).DownloadProjectCommand);
            await PickOfflineModeAsync(program);
            await program.TapAsync((await RowAsync(program, r => r.OpenProjectCommand, 60)).OpenProjectCommand);

            await program.ShownAsync<ProjectLaunchPadContentPage>();
        }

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
            program.Type("Harbour-2025", e => e is Entry { IsPassword: true });
            await Task.Delay(1000);

            await program.TapAsync(passwordPage.ViewModel.LoginCommand);

            await program.ShownAsync<AuthenticationUserNamePasswordContentPage>(p => p.BannerInformativeMessage?.Message == Strings.LoginFormAuthenticationFailedErrorMessage, 10);
        }

        [Fact]
        public async Task ADemoRequestedFromOnboardingSignsTheNewUserInAndSynchronisesTheDemoProject()
        {
            Environment.SetEnvironmentVariable(RestApiDemoProjectService.DemoServerUrlSetting, _server.Url);
            using var program = RunningProgram.Start();
            await program.TapAsync((await program.ShownAsync<OnboardingContentPage>()).ViewModel.DemoCommand);
            var form = (await program.ShownAsync<RequestForDemoContentPage>()).ViewModel;
            program.Type("Dana Reyes", e => (e as Entry)?.Placeholder == Strings.RequestForDemoFormInputNamePlaceHolder);
            program.Type("Reyes Build", e => (e as Entry)?.Placeholder == Strings.RequestForDemoFormInputCompanyNamePlaceHolder);
            program.Type("dana@reyes.example", e => (e as Entry)?.Placeholder == Strings.RequestForDemoFormInputEmailAddressPlaceHolder);
            await program.TapAsync(form.PickCountryCommand);
            await PickAsync(program, "United Kingdom (+44)");
            await program.ShownAsync<RequestForDemoContentPage>(_ => form.Country != null);
            program.Type("+44 20 7946 0958", e => (e as Entry)?.Keyboard == Keyboard.Telephone);
            await program.TapAsync(form.PickIndustryCommand);
            await PickAsync(program, "Construction");
            await program.ShownAsync<RequestForDemoContentPage>(_ => form.Industry != null);
            await program.TapAsync(form.PickUseCasesCommand);
            await PickAsync(program, "Quality assurance");
            await program.TapAsync(((MultiPickerViewModel<UseCaseOptionViewModel>)program.Top.BindingContext).SetCommand);
            await program.ShownAsync<RequestForDemoContentPage>(_ => form.SelectedUseCases.Any());
            await Task.Delay(500);

            await program.TapAsync(form.RequestDemoAccountCommand);
            await PickOfflineModeAsync(program);

            Assert.Equal("Harbour Tower (demo)", (await RowAsync(program, r => r.OpenProjectCommand, 60)).ProjectDisplayName);
        }
    }
}
