using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Content;
using AndroidX.AppCompat.App;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Project;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using Xamarin.Forms;
using Xunit;
using Button = Android.Widget.Button;

namespace Program.Tests.Android
{
    /// <summary>
    /// Jobs on a downloaded project, from the start against the company server.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ProjectJobsTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public ProjectJobsTests(CompanyServer server) => _server = server;

        /// <summary>The project list's row once its command given can run.</summary>
        private static async Task<ProjectViewModel> RowAsync(RunningProgram program, Func<ProjectViewModel, ICommand> command)
        {
            ProjectViewModel Row() => program.Views.Select(v => v.BindingContext).OfType<ProjectViewModel>().FirstOrDefault();
            await program.ShownAsync<ProjectListContentPage>(_ => Row() is { } row && command(row).CanExecute(null), 60);
            return Row();
        }

        /// <summary>Signs in and downloads the project (offline), as a user does; gives its row.</summary>
        private async Task<ProjectViewModel> DownloadAsync(RunningProgram program)
        {
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            await program.TapAsync((await RowAsync(program, r => r.DownloadProjectCommand)).DownloadProjectCommand);
            await program.ShownAsync<ProjectSynchronizationModePickerPopupContentPage>();
            program.Views.OfType<TapGestureRecognizer>().Single(g => (g.CommandParameter as ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption)?.Id == "offlineModeId").SendTapped(null);
            return await RowAsync(program, r => r.OpenProjectCommand);
        }

        /// <summary>Presses the button of the dialog shown that reads so, once it shows, as a user does.</summary>
        private static async Task PressAsync(string text)
        {
            Button Shown() => global::Android.App.Dialog.Shown.OfType<AlertDialog>()
                .SelectMany(d => new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }.Select(w => d.GetButton((int)w)))
                .FirstOrDefault(b => b?.Text == text);
            for (var i = 0; i < 300 && Shown() == null; i++)
                await Task.Delay(100);
            Shown().PerformClick();
        }

        /// <summary>
        /// The user deletes the downloaded project from its row and presses OK on the confirmation:
        /// the project is no longer downloaded, and can be downloaded again.
        /// </summary>
        [Fact]
        public async Task AProjectIsDeletedOnceItsConfirmationIsPressed()
        {
            using var program = RunningProgram.Start();
            var row = await DownloadAsync(program);

            await program.TapAsync(row.DeleteProjectCommand);
            await PressAsync(Strings.ButtonOkTitle);

            await RowAsync(program, r => r.DownloadProjectCommand);
        }

        /// <summary>
        /// After the user signed in and downloaded the project, a second start with the same data
        /// folder goes straight to the project list, where the project is still downloaded and opens.
        /// </summary>
        [Fact]
        public async Task ASecondStartWithTheSameDataFolderGoesStraightToTheDownloadedProject()
        {
            string dataFolder;
            using (var program = RunningProgram.Start())
            {
                dataFolder = program.DataFolder;
                await DownloadAsync(program);
            }

            using var again = RunningProgram.Start(dataFolder);
            var row = await RowAsync(again, r => r.OpenProjectCommand);
            Assert.Equal("Harbour Tower", row.ProjectDisplayName);
            await again.TapAsync(row.OpenProjectCommand);
            await again.ShownAsync<ProjectLaunchPadContentPage>();
        }
    }
}
