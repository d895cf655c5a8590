using System;
using System.Collections;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Content;
using AndroidX.AppCompat.App;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Process.Detail;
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

        /// <summary>Taps the row (its tap gesture) of the page on top bound to the command, once it shows.</summary>
        private static async Task TapRowAsync(RunningProgram program, ICommand command)
        {
            await program.ShownAsync<Page>(_ => program.Views.OfType<TapGestureRecognizer>().Any(g => g.Command == command));
            program.Views.OfType<TapGestureRecognizer>().First(g => g.Command == command).SendTapped(null);
        }

        /// <summary>
        /// From the launch pad's Quality › Inspections the user opens the process, then its form:
        /// the form viewer appears over the process and, in the inline editor, shows the form's fields.
        /// </summary>
        [Fact]
        public async Task AFormOpenedFromAProcessShowsItsFieldsInTheInlineEditor()
        {
            using var program = RunningProgram.Start();
            await program.TapAsync((await DownloadAsync(program)).OpenProjectCommand);
            Expander Quality() => program.Views.OfType<Expander>().FirstOrDefault(e => e.Header.BindingContext is FeatureItemViewModel { Title: "Quality" });
            await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Quality() != null);

            var quality = Quality();
            quality.Header.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(quality.Header);
            await program.TapAsync(program.Views.Select(v => v.BindingContext).OfType<FeatureItemViewModel>().First(f => f.Title == "Inspections").FeatureCommand);
            await TapRowAsync(program, (await program.ShownAsync<ProcessFinderBackdropContentPage>()).ViewModel.SelectProcessCommand);
            await TapRowAsync(program, (await program.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel != null)).ViewModel.ShowFormCommand);
            var viewer = await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel?.FormViewerControlMode == FormViewerControlMode.ExternalEditor);

            // No view on the page is bound to the mode's command (the mode editor is not built).
            viewer.ViewModel.SetFormViewerControlModeCommand.Execute(FormViewerControlMode.InlineEditor).Subscribe();

            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.Any(v => v.BindingContext is BaseFormViewerInlineFieldViewModel));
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

            // Swiped open, the row shows its delete item.
            ((IMenuItemController)program.Views.OfType<SwipeView>().SelectMany(v => v.RightItems).Single(i => i.Command == row.DeleteProjectCommand)).Activate();
            await PressAsync(Strings.ButtonOkTitle);

            await RowAsync(program, r => r.DownloadProjectCommand);
        }

        /// <summary>
        /// After the user signed in and downloaded the project, a second start with the same data
        /// folder goes straight to the project list, where the project is still downloaded.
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

            // The second start is a new process: the databases the first held in memory are gone (the driver's
            // new process does not drop them yet).
            ((IDictionary)typeof(Realms.Realm).Assembly.GetType("Realms.Sync.RealmStore").GetField("_stores", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            using (var again = RunningProgram.Start(dataFolder))
            {
                Assert.Equal("Harbour Tower", (await RowAsync(again, r => r.OpenProjectCommand)).ProjectDisplayName);
            }
        }
    }
}
