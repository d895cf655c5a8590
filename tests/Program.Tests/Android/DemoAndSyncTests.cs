using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Google.Android.Material.Snackbar;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.Process.Summary;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.LinkField.Add;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Forms.View.Project.LaunchPad;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// A downloaded project synchronised from its row, from the start against the company server: what it sends, another
    /// member's device pulls.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class DemoAndSyncTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public DemoAndSyncTests(CompanyServer server) => _server = server;

        /// <summary>The snackbars shown so far.</summary>
        private static Snackbar[] Snackbars()
        {
            lock (Snackbar.Shown)
            {
                return Snackbar.Shown.ToArray();
            }
        }

        /// <summary>Waits, looking often (a synchronisation may take only a moment), until the condition holds.</summary>
        private static async Task SeenAsync(Func<bool> condition, int seconds = 60)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !condition(); await Task.Delay(10))
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("not seen");
                }
            }
        }

        /// <summary>
        /// The user taps Sync on the downloaded project's row: the progress notification
        /// "Synchronizing ..." stays while it runs, then "... synchronized." shows.
        /// </summary>
        [Fact]
        public async Task ADownloadedRowsSyncShowsItsProgressNotificationThenItsSynchronizedMessage()
        {
            using var program = RunningProgram.Start();
            var shown = Snackbars();
            var name = (await program.DownloadAsync(_server.Url)).ProjectDisplayName;
            var notifications = (NotificationManager)program.MainApp.GetSystemService(Context.NotificationService);
            var progress = string.Format(Strings.ProjectSynchronizationSynchronizationProgressReportingTitle, name);
            var message = string.Format(Strings.ProjectSynchronizationSynchronizationSuccessMessage, name);
            bool Progressing() => notifications.ActiveNotifications.Any(n => n.Notification.Title == progress);
            bool NewMessage() => Snackbars().Except(shown).Any(s => s.Text == message);
            // The download's own progress and message are over first.
            await SeenAsync(() => NewMessage() && !Progressing());
            shown = Snackbars();

            var progressSeen = SeenAsync(Progressing);
            await program.TapRowAsync(r => r.SynchronizeProjectCommand);

            await progressSeen;
            await SeenAsync(NewMessage);
        }

        /// <summary>
        /// The seed inspection and the specifications, linked to the form of an inspection added before them, are pushed
        /// by the row's synchronisation with the inspection: another member's device pulls the form with its links.
        /// </summary>
        [Fact]
        public async Task AFormsLinksArePushedWithTheInspectionAddedBeforeThem()
        {
            using (var program = RunningProgram.Start())
            {
                await program.LaunchPadAsync(_server.Url);
                await program.AddInspectionAsync("REF-L");
                await program.TapAsync((await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel.CloseFormViewerCommand);
                var detail = (await program.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel?.ExternalReference == "REF-L")).ViewModel;
                var viewer = await program.InlineEditorAsync(detail);

                await program.TapAsync((await program.FormLinksAsync()).LinkExistingItemsCommand);
                await program.PickSubcategoryAsync("Quality", "Inspections");
                var linking = (await program.ShownAsync<LinkExistingProcessBackdropContentPage>(p => p.ViewModel?.Processes?.Count > 0)).ViewModel;
                await program.TapGestureAsync(linking.ToggleItemSelectionCommand, r => ((ProcessSummaryViewModel)r).ClientId == "INS-001");
                await program.TapAsync(linking.DoneCommand);
                await program.LinkRepositoryDocumentAsync(await program.FormLinksAsync(), "Specifications.pdf");
                await TwoLinksAsync(program);

                await program.SynchroniseFromFormViewerAsync(viewer);
            }

            using var other = RunningProgram.Start();
            await other.LaunchPadAsync(_server.Url, "bruno.silva", "Quay-Side-7");
            await other.TapQualityTileAsync("Inspections");
            var finder = (await other.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Any(r => r.ClientId != "INS-001") == true)).ViewModel;
            await other.TapGestureAsync(finder.SelectProcessCommand, r => ((ProcessSummaryViewModel)r).ClientId != "INS-001");
            await other.InlineEditorAsync((await other.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel?.ExternalReference == "REF-L")).ViewModel);
            await TwoLinksAsync(other);
        }

        /// <summary>The Links field of the form in the inline editor on top, once it counts two links.</summary>
        private static Task TwoLinksAsync(RunningProgram program) =>
            program.ShownAsync<FormViewerContentPage>(_ => program.Views.Select(v => v.BindingContext).OfType<FormViewerInlineLinkFieldViewModel>().Any(f => f.Value == "2"));
    }
}
