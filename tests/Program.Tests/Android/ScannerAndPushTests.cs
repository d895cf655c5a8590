using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using ApplicationService.PushNotification.Native.Service;
using Firebase.Messaging;
using Google.Android.Material.Snackbar;
using Presentation.Resources.i18n;
using Program.Tests.Server;
using Program.Tests.Views;
using SkiaSharp;
using Presentation.ViewModel.Issue.Summary;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Forms.View.Project.LaunchPad;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using Bundle = Android.OS.Bundle;
using Toast = Android.Widget.Toast;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the launch pad's QR code search, with the picture
    /// the camera sees, and a push received while the app is in the background.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ScannerAndPushTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public ScannerAndPushTests(CompanyServer server) => _server = server;

        /// <summary>
        /// Points the camera at a QR code of the text: a picture of it (PNG) that the scanner's setting names; no
        /// text takes the setting away.
        /// </summary>
        internal static void PointCameraAt(string text)
        {
            if (text == null)
            {
                Environment.SetEnvironmentVariable(MobileBarcodeScanner.CameraImageVariable, null);
                return;
            }

            var code = new BarcodeWriterPixelData { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 300, Height = 300, Margin = 2 } }.Write(text);
            using var bitmap = new SKBitmap(new SKImageInfo(code.Width, code.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul));
            Marshal.Copy(code.Pixels, 0, bitmap.GetPixels(), code.Pixels.Length);
            var path = Path.Combine(Path.GetTempPath(), nameof(ScannerAndPushTests), Guid.NewGuid().ToString("N") + ".png");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var image = SKImage.FromBitmap(bitmap))
            using (var png = image.Encode(SKEncodedImageFormat.Png, 100))
            {
                File.WriteAllBytes(path, png.ToArray());
            }

            Environment.SetEnvironmentVariable(MobileBarcodeScanner.CameraImageVariable, path);
        }

        /// <summary>Taps the launch pad's QR code search and picks the search of the option given in its dialog.</summary>
        internal static async Task SearchAsync(RunningProgram program, string option)
        {
            await program.TapAsync(await program.ShortcutAsync(Strings.ProjectLaunchPadShortcutItemQRCodeSearchTitle));
            await RunningProgram.PressAsync(option);
        }

        /// <summary>Waits up to 30 seconds until the message (a toast, a snackbar) is shown, as a user waits to read it.</summary>
        private static async Task SeenAsync(Func<bool> shown)
        {
            for (var i = 0; i < 300 && !shown(); i++)
            {
                await Task.Delay(100);
            }

            Assert.True(shown());
        }

        /// <summary>
        /// A picture of an item's code, scanned from the launch pad's QR code search, opens the item's finder with it.
        /// </summary>
        [Fact]
        public async Task AnItemsCodeScannedFromTheQrCodeSearchOpensTheItem()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            PointCameraAt("HT-L1-WALL-07");
            try
            {
                await SearchAsync(program, Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle);

                // The finder lists the seed's observation in the lobby, whose description was first scanned from that code.
                await program.ShownAsync<IssueFinderBackdropContentPage>(_ => program.Views.Select(v => v.BindingContext).OfType<IssueSummaryViewModel>().Any(i => i.Title == "Observation" && i.LocationTitle == "Lobby"));
            }
            finally
            {
                PointCameraAt(null);
            }
        }

        /// <summary>
        /// A picture of a code that no item has gives the search's not-found message.
        /// </summary>
        [Fact]
        public async Task AnUnknownCodeScannedFromTheQrCodeSearchSaysNoItemIsFound()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            PointCameraAt("HT-L9-NOTHING-00");
            try
            {
                await SearchAsync(program, Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle);

                await SeenAsync(() =>
                {
                    lock (Toast.Shown)
                        return Toast.Shown.Any(t => t.Text == Strings.QRCodeSearchServiceNoItemFound);
                });
            }
            finally
            {
                PointCameraAt(null);
            }
        }

        /// <summary>
        /// A picture of a location's code, scanned from the launch pad's QR code search, opens the location's plan.
        /// </summary>
        [Fact]
        public async Task ALocationsCodeScannedFromTheQrCodeSearchOpensItsPlan()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            PointCameraAt("locationId=l-lobby");
            try
            {
                await SearchAsync(program, Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchLocationDialogOptionTitle);

                await program.ShownAsync<PlanViewerContentPage>();
            }
            finally
            {
                PointCameraAt(null);
            }
        }

        /// <summary>
        /// With nothing before the camera the scan ends as a cancel: the launch pad stays and its QR code search can
        /// be tapped again.
        /// </summary>
        [Fact]
        public async Task AQrCodeSearchWithNoPictureEndsAsACancelAndCanBeTappedAgain()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);

            await SearchAsync(program, Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle);

            var search = await program.ShortcutAsync(Strings.ProjectLaunchPadShortcutItemQRCodeSearchTitle);
            await program.ShownAsync<ProjectLaunchPadContentPage>(_ => search.CanExecute(null), 10);
            await SearchAsync(program, Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle);
        }

        /// <summary>
        /// A push received while the app is in the background shows a notification with its title and body; tapped,
        /// it runs what a tapped notification runs (the head's NotificationActivity hands it to the running app).
        /// </summary>
        [Fact]
        public async Task APushReceivedInTheBackgroundShowsANotificationThatTappedOpensTheApp()
        {
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            var notifications = (NotificationManager)program.MainApp.GetSystemService(Context.NotificationService);
            var shown = notifications.ActiveNotifications.Count;
            program.Leave();

            var message = new Bundle();
            message.PutString("title", "Harbour Tower");
            message.PutString("body", "OBS-001 was assigned to you.");
            new FirebaseMessagingServiceInterceptor().OnMessageReceived(new RemoteMessage(message));

            var notification = notifications.ActiveNotifications.Skip(shown).Single().Notification;
            Assert.Equal(("Harbour Tower", "OBS-001 was assigned to you."), (notification.Title, notification.Text));
            int snackbars;
            lock (Snackbar.Shown)
                snackbars = Snackbar.Shown.Count;
            notification.ContentIntent.Send();
            program.Return();

            await SeenAsync(() =>
            {
                lock (Snackbar.Shown)
                    return Snackbar.Shown.Skip(snackbars).Any(s => s.Text == "Deep linking: " + Strings.FeatureComingSoonMessage);
            });
        }
    }
}
