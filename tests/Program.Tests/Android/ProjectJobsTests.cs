using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using Data.RealmDatabase.Model.Storage;
using Google.Android.Material.Snackbar;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using Xamarin.CommunityToolkit.UI.Views;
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
        /// A data folder kept at an older storage version (an older app's) is migrated as the program starts, before
        /// its first page: the project list follows, at the latest version, and the project still opens.
        /// </summary>
        [Fact]
        public async Task AnOlderStorageVersionIsMigratedAtStartBeforeTheFirstPage()
        {
            const string storageVersion = "_v";
            string dataFolder;
            using (var program = RunningProgram.Start())
            {
                dataFolder = program.DataFolder;
                await program.DownloadAsync(_server.Url);
                program.MainApp.GetSharedPreferences("SHARED_PREFERENCES_KEY", FileCreationMode.Private).Edit().PutString(storageVersion, "19").Commit();
            }

            using var again = RunningProgram.Start(dataFolder);
            var row = await again.RowAsync(r => r.OpenProjectCommand);
            Assert.Equal("20", again.MainApp.GetSharedPreferences("SHARED_PREFERENCES_KEY", FileCreationMode.Private).GetString(storageVersion, null));
            await again.TapAsync(row.OpenProjectCommand);
            await again.ShownAsync<ProjectLaunchPadContentPage>();
        }

        /// <summary>
        /// With "Restore workflow state" switched on, the app ended with the launch pad open offers, at the next
        /// start, to restore it; the snackbar's action reopens the project.
        /// </summary>
        [Fact]
        public async Task TheNextStartOffersToRestoreTheProjectLeftOpen()
        {
            string dataFolder;
            using (var program = RunningProgram.Start())
            {
                dataFolder = program.DataFolder;
                await program.DownloadAsync(_server.Url);
                await program.SwitchFeaturePreviewAsync(Strings.FeaturePreviewApplicationContextRestorerFeaturePreviewName, true);
            }

            string LastAppState() => Directory.GetFiles(dataFolder, "*.realm", SearchOption.AllDirectories)
                .SelectMany(path => Realms.Realm.GetInstance(new Realms.RealmConfiguration(path)).All<RealmStorageValue>().ToList())
                .FirstOrDefault(v => v.Key == "NavigationTrackingDeepLinkContextRestorerLastAppStateStorageKey")?.Value;

            // The preview is read as the app starts: this start tracks the pages from the moment it records that it
            // is in the foreground (the user reads the project list meanwhile).
            using (var program = RunningProgram.Start(dataFolder))
            {
                await program.ShownAsync<ProjectListContentPage>(_ => LastAppState() == "Foreground");
                var row = await program.RowAsync(r => r.OpenProjectCommand);
                await program.ShownAsync<ProjectListContentPage>(_ => row.ProjectDisplayName == "Harbour Tower");
                await program.TapAsync(row.OpenProjectCommand);
                // The user reads the launch pad, its features shown, and leaves the app, which the system ends once it
                // has recorded that it went to the background.
                await program.ShownAsync<ProjectLaunchPadContentPage>(_ => program.Views.OfType<Expander>().Any(e => (e.BindingContext as BaseFeatureItemViewModel)?.Title == "Quality"));
                program.Leave();
                await program.ShownAsync<ProjectLaunchPadContentPage>(_ => LastAppState() == "Background");
            }

            using var again = RunningProgram.Start(dataFolder);
            Snackbar Offer()
            {
                lock (Snackbar.Shown)
                    return Snackbar.Shown.LastOrDefault(s => s.ActionText == Strings.AppplicationContextRestorerSnackbarButtonTitle);
            }

            await again.ShownAsync<ProjectListContentPage>(_ => Offer() != null);
            Offer().PerformAction();
            await again.ShownAsync<ProjectLaunchPadContentPage>();
        }

        /// <summary>
        /// bruno.silva, of two teams, kept Site team at project open; he taps the team the launch pad shows and picks
        /// Quality team in the dialog: the launch pad shows Quality team.
        /// </summary>
        [Fact]
        public async Task TheLaunchPadsTeamIsChangedFromTheTeamItShows()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url, "bruno.silva", "Quay-Side-7");
            bool Shows(string team) => program.Views.OfType<Label>().Any(l => l.Text == team);

            var launchPad = await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Shows("Site team"));
            await program.TapAsync(launchPad.ViewModel.UserViewModel.SelectTeamCommand);
            await RunningProgram.PressItemAsync("Quality team");
            await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Shows("Quality team"));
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
