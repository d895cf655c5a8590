using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Google.Android.Material.Snackbar;
using Presentation.Resources.i18n;
using Program.Tests.Server;
using Program.Tests.Views;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// A downloaded project synchronised from its row, from the start against the company server.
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
    }
}
