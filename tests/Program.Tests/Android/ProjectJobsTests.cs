using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Content;
using Android.OS;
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

        /// <summary>
        /// The user deletes the downloaded project from its row and presses OK on the confirmation:
        /// the project is no longer downloaded, and can be downloaded again.
        /// </summary>
        [Fact]
        public async Task AProjectIsDeletedOnceItsConfirmationIsPressed()
        {
            using var program = RunningProgram.Start();
            var row = await program.DownloadAsync(_server.Url);

            await program.TapAsync(row.DeleteProjectCommand);
            await RunningProgram.PressAsync(Strings.ButtonOkTitle);

            await program.RowAsync(r => r.DownloadProjectCommand);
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
                await program.DownloadAsync(_server.Url);
            }

            using var again = RunningProgram.Start(dataFolder);
            var row = await again.RowAsync(r => r.OpenProjectCommand);
            // The row takes its name up once it shows.
            await again.ShownAsync<ProjectListContentPage>(_ => row.ProjectDisplayName == "Harbour Tower");
            await again.TapAsync(row.OpenProjectCommand);
            await again.ShownAsync<ProjectLaunchPadContentPage>();
        }

        /// <summary>
        /// A notification tapped while the app is not running starts it, once the user has signed
        /// in, on the user's project list.
        /// </summary>
        [Fact]
        public async Task ANotificationTappedWhileTheAppIsNotRunningStartsItOnTheProjectList()
        {
            string dataFolder;
            using (var program = RunningProgram.Start())
            {
                dataFolder = program.DataFolder;
                await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            }

            var extras = new Bundle();
            extras.PutString("title", "Harbour Tower");
            extras.PutString("body", "A new issue was assigned to you.");
            using var again = RunningProgram.StartFromNotification(dataFolder, extras);

            await again.RowAsync(r => r.DownloadProjectCommand);
            await Task.Delay(1000);
            Assert.IsType<ProjectListContentPage>(again.Top);
        }
    }
}
