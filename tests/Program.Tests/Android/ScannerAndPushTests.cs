using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.App;
using Android.Content;
using ApplicationService.PushNotification.Native.Service;
using Firebase.Messaging;
using Google.Android.Material.Snackbar;
using Presentation.Resources.i18n;
using Program.Tests.Server;
using Program.Tests.Views;
using SkiaSharp;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.Detail.Field;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.UnifiedSearch.Filter;
using TalreRen.Forms.Implementation.ApplicationService.Media;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.LinkField.Add.Document;
using TalreRen.Forms.View.LinkField.ViewEdit;
using TalreRen.Forms.View.Picker.ExternalCamera;
using TalreRen.Forms.Controls.MultiActionButton;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.Onboarding;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Forms.View.Settings;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;
using Bundle = Android.OS.Bundle;
using FileFormatType = Common.Contract.FileFormatType;
using NfcAdapter = Android.Nfc.NfcAdapter;
using Toast = Android.Widget.Toast;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the picture the camera sees, read by the launch pad's
    /// QR code search and taken or picked as an observation's photo, its NFC search, with the tag held to the reader,
    /// a 360 camera connected from it, and a push received while the app is in the background.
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
        /// A picture of the server's URL, scanned with the company URL page's input method, fills the company URL,
        /// and Next goes on to the user name.
        /// </summary>
        [Fact]
        public async Task AScannedCompanyUrlFillsTheFieldAndNextGoesOn()
        {
            using var program = RunningProgram.Start();
            await program.TapAsync((await program.ShownAsync<OnboardingContentPage>()).ViewModel.LoginCommand);
            var page = await program.ShownAsync<AuthenticationCompanyUrlContentPage>();
            PointCameraAt(_server.Url);
            try
            {
                await program.TapAsync(program.Views.OfType<InputMethodMultiActionButton>().Single().ScanBarcodeCommand);
                await program.ShownAsync<AuthenticationCompanyUrlContentPage>(_ => page.ViewModel.CompanyUrlViewModel.ApiUrl == _server.Url);
            }
            finally
            {
                PointCameraAt(null);
            }

            await program.TapAsync(page.ViewModel.ProceedCommand);
            await program.ShownAsync<AuthenticationUserNameContentPage>();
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
        /// Adds an observation from the Observations finder up to its edit page and types its description (mandatory);
        /// gives the number of observations the finder listed and the edit page's Photo field.
        /// </summary>
        private static async Task<(int Listed, IssueEditImageFieldViewModel Photo)> NewObservationPhotoAsync(RunningProgram program)
        {
            var listed = (await program.NewObservationAsync()).Results.Count;
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel))).ViewModel;
            program.Type("Crack by the door", e => e.BindingContext is IssueEditTextFieldViewModel);
            return (listed, edit.IssueFields.OfType<IssueEditImageFieldViewModel>().Single());
        }

        /// <summary>The width and height of the picture the stream holds.</summary>
        private static async Task<(int, int)> SizeAsync(Func<Task<Stream>> picture)
        {
            await using var stream = await picture();
            using var bitmap = SKBitmap.Decode(stream);
            return (bitmap.Width, bitmap.Height);
        }

        /// <summary>
        /// Once the photo fills the field, at the size of the picture the camera sees (300x300), saves the observation
        /// and synchronises the project from its row.
        /// </summary>
        private static async Task SavePhotoAndPushAsync(RunningProgram program, (int Listed, IssueEditImageFieldViewModel Photo) observation)
        {
            await program.ShownAsync<IssueEditContentPage>(_ => observation.Photo.AsyncImageLoader != null);
            Assert.Equal((300, 300), await SizeAsync(observation.Photo.AsyncImageLoader));
            await program.TapAsync((await program.ShownAsync<IssueEditContentPage>()).ViewModel.SaveCommand);
            await program.TapAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == observation.Listed + 1)).ViewModel.BackCommand);
            await program.TapAsync((await program.ShownAsync<ProjectLaunchPadContentPage>()).ViewModel.BackCommand);
            await program.TapRowAsync(r => r.SynchronizeProjectCommand);
            await program.RowAsync(r => r.OpenProjectCommand);
        }

        /// <summary>
        /// Another member's device pulls the observations, the one pushed last (the last numbered) with its photo at
        /// the picture's size.
        /// </summary>
        private async Task PhotoIsPulledAsync(int observations)
        {
            using var other = RunningProgram.Start();
            await other.LaunchPadAsync(_server.Url, "bruno.silva", "Quay-Side-7");
            await other.TapQualityTileAsync("Observations");
            var finder = (await other.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == observations)).ViewModel;
            var last = finder.Results.Max(r => r.ClientId);
            await other.TapGestureAsync(finder.SelectIssueCommand, r => ((IssueSummaryViewModel)r).ClientId == last);
            IssueDetailImageFieldViewModel Pulled() => other.Views.Select(v => v.BindingContext).OfType<IssueDetailImageFieldViewModel>().FirstOrDefault(f => f.Image?.IsDownloaded == true);
            await other.ShownAsync<IssueDetailContentPage>(_ => Pulled() != null);
            Assert.Equal((300, 300), await SizeAsync(Pulled().Image.LoadResourceAsync));
        }

        /// <summary>The gallery's picker gives the picture on the device: it fills a new observation's Photo field and is pushed.</summary>
        [Fact]
        public async Task APicturePickedFromTheGalleryFillsAnIssuesPhotoFieldAndIsPushed()
        {
            PointCameraAt("HT-L1-DOOR-02");
            try
            {
                (int Listed, IssueEditImageFieldViewModel Photo) observation;
                using (var program = RunningProgram.Start())
                {
                    await program.LaunchPadAsync(_server.Url);
                    observation = await NewObservationPhotoAsync(program);

                    await program.TapAsync(observation.Photo.PickImageFromGalleryCommand);

                    await SavePhotoAndPushAsync(program, observation);
                }

                await PhotoIsPulledAsync(observation.Listed + 1);
            }
            finally
            {
                PointCameraAt(null);
            }
        }

        /// <summary>The camera (the app's, as the settings have it at first) takes the picture it sees: it fills a new observation's Photo field and is pushed.</summary>
        [Fact]
        public async Task ACameraPhotoFillsAnIssuesPhotoFieldAndIsPushed()
        {
            PointCameraAt("HT-L1-DOOR-02");
            try
            {
                (int Listed, IssueEditImageFieldViewModel Photo) observation;
                using (var program = RunningProgram.Start())
                {
                    await program.LaunchPadAsync(_server.Url);
                    observation = await NewObservationPhotoAsync(program);

                    await program.TapAsync(observation.Photo.TakePhotoCommand);

                    await SavePhotoAndPushAsync(program, observation);
                }

                await PhotoIsPulledAsync(observation.Listed + 1);
            }
            finally
            {
                PointCameraAt(null);
            }
        }

        /// <summary>The in-app camera, turned on in the settings, takes the picture it sees: it fills a new observation's Photo field and is pushed.</summary>
        [Fact]
        public async Task AnInAppCameraPhotoFillsAnIssuesPhotoFieldAndIsPushed()
        {
            PointCameraAt("HT-L1-DOOR-02");
            try
            {
                (int Listed, IssueEditImageFieldViewModel Photo) observation;
                using (var program = RunningProgram.Start())
                {
                    await program.LaunchPadAsync(_server.Url);
                    await program.UseInAppCameraAsync(_server.Url);
                    observation = await NewObservationPhotoAsync(program);

                    await program.TapAsync(observation.Photo.TakePhotoCommand);
                    await program.TapAsync((await program.ShownAsync<CameraServiceContentPage>(p => p.ViewModel != null)).ViewModel.TakePhotoCommand);

                    await SavePhotoAndPushAsync(program, observation);
                }

                await PhotoIsPulledAsync(observation.Listed + 1);
            }
            finally
            {
                PointCameraAt(null);
            }
        }

        /// <summary>
        /// With a tag held to the reader the launch pad offers its NFC search: an unknown tag gives the search's
        /// not-found message; the tag the seed inspection's slump was first scanned from opens the Inspections finder
        /// with it, the finder's NFC filter holding the tag.
        /// </summary>
        [Fact]
        public async Task ATagHeldToTheReaderFromTheNfcSearchOpensItsItem()
        {
            async Task SearchAsync(RunningProgram program, string tag)
            {
                Environment.SetEnvironmentVariable(NfcAdapter.TagVariable, tag);
                var search = await program.ShortcutAsync(Strings.ProjectLaunchPadShortcutItemNFCTagSearchTitle);
                await program.ShownAsync<ProjectLaunchPadContentPage>(_ => search.CanExecute(null));
                await program.TapAsync(search);
                await RunningProgram.PressAsync(Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchItemsDialogOptionTitle);
            }

            Environment.SetEnvironmentVariable(NfcAdapter.TagVariable, "04FFFFFFFFFF80");
            try
            {
                using var program = RunningProgram.Start();
                await program.LaunchPadAsync(_server.Url);
                int toasts;
                lock (Toast.Shown)
                    toasts = Toast.Shown.Count;

                await SearchAsync(program, "04FFFFFFFFFF80");
                await SeenAsync(() =>
                {
                    lock (Toast.Shown)
                        return Toast.Shown.Skip(toasts).Any(t => t.Text == Strings.NFCTagSearchServiceNoItemFound);
                });

                // An NFC-A tag's ID reaches the app in reverse byte order, as the seed keeps it.
                await SearchAsync(program, "04A1B2C3D4E580");
                await program.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel?.Results?.Any(r => r.ClientId == "INS-001") == true
                    && p.ViewModel.UnifiedSearchViewModel.EnabledFilters.OfType<NFCTagIdentifierScanningMultiValueFilterViewModel>().Any(f => f.TagIdentifiers.Contains("80E5D4C3B2A104")));
            }
            finally
            {
                Environment.SetEnvironmentVariable(NfcAdapter.TagVariable, null);
            }
        }

        /// <summary>
        /// The launch pad's "Connect a camera" finds the 360 camera at the Wi-Fi gateway and connects to it; a photo then
        /// taken for a new observation's link field comes from that camera: the picture it sees (a PNG, where the
        /// device's camera gives JPEG).
        /// </summary>
        [Fact]
        public async Task ACameraConnectedFromTheLaunchPadTakesTheLinkFieldsPhoto()
        {
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            var port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using var camera = new OSCCamera.Camera(new Uri($"http://127.0.0.1:{port}/"));
            Environment.SetEnvironmentVariable("PROGRAM_CAMERA_GATEWAY", camera.Address.Authority);
            PointCameraAt("HT-L1-WALL-07");
            try
            {
                using var program = RunningProgram.Start();
                await program.LaunchPadAsync(_server.Url);
                await program.TapAsync(await program.ShortcutAsync(Strings.ProjectLaunchPadShortcutItemExternalCameraDiscoveryTitle));
                var picker = (await program.ShownAsync<ExternalCameraPickerPopupPage>(p => p.ViewModel?.Items.Any() == true)).ViewModel;
                await program.TapAsync(picker.SelectItemCommand);
                await program.ShortcutAsync(string.Format(Strings.ProjectLaunchPadShortcutItemExternalCameraDisconnectTitle, "Site 360"));

                await program.NewObservationAsync();
                var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel))).ViewModel;
                await program.TapAsync(edit.IssueFields.OfType<IssueEditLinkFieldViewModel>().Single().EditCommand);
                await program.TapAsync((await program.ShownAsync<ViewEditAllTypeLinkContentPage>(p => p.ViewModel != null)).ViewModel.LinkNewDocumentsCommand);
                await RunningProgram.PressItemAsync("Site 360");

                await program.ShownAsync<LinkDocumentListPreviewContentPage>(p => p.ViewModel?.Documents.SingleOrDefault()?.FileFormat == FileFormatType.Png);
            }
            finally
            {
                PointCameraAt(null);
                Environment.SetEnvironmentVariable("PROGRAM_CAMERA_GATEWAY", null);
            }
        }

        /// <summary>
        /// A picture of an item's tag, scanned from a new observation's edit page, fills its description (the
        /// observation template's QR code source), which lets it be saved; scanned from the inspection form's viewer,
        /// it fills the checklist's description (the form template's).
        /// </summary>
        [Fact]
        public async Task AnItemsTagScannedFromTheEditPageAndTheFormViewerFillsTheMappedField()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            PointCameraAt("HT-L1-DOOR-02");
            try
            {
                var listed = (await program.NewObservationAsync()).Results.Count;
                var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel))).ViewModel;
                await program.TapAsync(edit.ScanQRCodeCommand);
                await program.ShownAsync<IssueEditContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.BindingContext is IssueEditTextFieldViewModel && e.Text == "HT-L1-DOOR-02"));
                await program.TapAsync(edit.SaveCommand);
                await program.TapAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == listed + 1)).ViewModel.BackCommand);

                var viewer = await program.InlineEditorAsync(await program.SeedInspectionAsync());
                // A user scans once the editor shows the form's fields.
                await program.ShownAsync<FormViewerContentPage>(_ => program.Views.Any(v => v is InputView && v.BindingContext is FormViewerInlineTextFieldViewModel));
                await program.TapMenuItemAsync(viewer.ScanQrCodeCommand);
                await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.BindingContext is FormViewerInlineTextFieldViewModel && e.Text == "HT-L1-DOOR-02"));
            }
            finally
            {
                PointCameraAt(null);
            }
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
