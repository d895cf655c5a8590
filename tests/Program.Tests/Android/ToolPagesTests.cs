using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Google.Android.Material.Snackbar;
using Newtonsoft.Json.Linq;
using Presentation.Resources.i18n;
using Presentation.ViewModel.About.Credit;
using Presentation.ViewModel.Debug;
using Presentation.ViewModel.Diagnostic;
using Presentation.ViewModel.Feature;
using Presentation.ViewModel.Menu;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using Program.Tests.ApplicationService;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.Droid;
using TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic;
using TalreRen.Forms.Droid.Manager;
using TalreRen.Forms.View.About.Credit;
using TalreRen.Forms.View.DashboardViewer;
using TalreRen.Forms.View.Debug;
using TalreRen.Forms.View.Diagnostic;
using TalreRen.Forms.View.Feature;
using TalreRen.Forms.View.Menu;
using TalreRen.Forms.View.Onboarding;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Forms.View.Settings;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Application = Xamarin.Forms.Application;

namespace Program.Tests.Android
{
    /// <summary>
    /// The settings, credits, app diagnostic, dashboard and debug pages, and the update check, from the start.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ToolPagesTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public ToolPagesTests(CompanyServer server) => _server = server;

        /// <summary>
        /// Settings changed on the page (a switch, the drawing image size) are saved, and the page
        /// opened again shows them.
        /// </summary>
        [Fact]
        public async Task SettingsChangedOnThePageAreSavedAndReadBack()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);

            var settings = await OpenSettingsAsync(program);
            program.Views.OfType<SwitchCell>().Single(c => c.Text == Strings.SettingsCameraSectionSavePhotoToAlbumLabelTitle).On = true;
            program.Type("1234", e => e.Keyboard == Keyboard.Numeric);
            await program.TapAsync(settings.ViewModel.SaveCommand);
            await program.ShownAsync<ProjectLaunchPadContentPage>();

            settings = await OpenSettingsAsync(program);
            Assert.True(program.Views.OfType<SwitchCell>().Single(c => c.Text == Strings.SettingsCameraSectionSavePhotoToAlbumLabelTitle).On);
            Assert.Equal("1234", program.Views.OfType<Entry>().Single(e => e.Keyboard == Keyboard.Numeric).Text);
        }

        /// <summary>
        /// A recording session started and stopped on the debug page lists, in its viewer, the
        /// lines the program logged while it ran, and its export writes them with their levels.
        /// </summary>
        [Fact]
        public async Task ARecordingSessionListsTheLinesLoggedWhileItRan()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var viewer = await RecordedSessionViewerAsync(program);
            await program.TapAsync(viewer.ExportToFileCommand);

            string Exported() => Directory.GetFiles(program.DataFolder, "Log_*.json", SearchOption.AllDirectories).SingleOrDefault();
            for (var i = 0; i < 100 && Exported() == null; i++)
                await Task.Delay(100);
            var records = JArray.Parse(File.ReadAllText(Exported()));
            Assert.Equal(viewer.Logs.Count, records.Count);
            Assert.All(records, r => Assert.True(r["Level"] != null && !string.IsNullOrEmpty((string)r["Log"])));
        }

        /// <summary>
        /// The seed's dashboard, opened from the launch pad, loads the dashboard viewer's page in
        /// its web view with the access token the server gave and the company's API address; the
        /// page, once it reports it is initialized, is set up with no warning; the viewer's dashboard
        /// picker lists the project's other dashboard, and picking it shows it.
        /// </summary>
        [Fact]
        public async Task TheDashboardViewerLoadsItsUrlWithTheToken()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            View Dashboards() => program.Views.OfType<Expander>().SingleOrDefault(e => (e.BindingContext as BaseFeatureItemViewModel)?.Title == Strings.ProjectLaunchPadFeatureDashboardsTitle)?.Header;
            await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Dashboards() != null);
            var dashboards = Dashboards();
            await program.TouchAsync(dashboards);
            await program.TapAsync(program.Views.Select(v => v.BindingContext).OfType<BaseFeatureItemViewModel>().First(f => f.Title == "Site progress").FeatureCommand);

            var page = await program.ShownAsync<DashboardViewerContentPage>();
            var webView = ((ViewRenderer<WebView, global::Android.Webkit.WebView>)Platform.GetRenderer(program.Views.OfType<DashboardViewerWebView>().Single())).Control;
            await program.ShownAsync<DashboardViewerContentPage>(_ => webView.Url != null);
            Assert.EndsWith("/index.html#/dashboard", webView.Url);
            Assert.Equal(_server.Url + "api", page.ViewModel.DashboardViewerParameter.ApiBaseUrl);
            Assert.NotEmpty(page.ViewModel.DashboardViewerParameter.DashboardAccessToken);

            // The page's script (which nothing runs here) reports through the bridge the app gave it.
            var bridge = (WebViewWebViewDelegate.JSBridge)webView.JavascriptInterfaces["jsBridge"];
            bridge.HandleMessage("{\"Name\":\"TalreRenWrapperInitialized\"}");
            await Task.Delay(1000);
            Assert.Null(page.ViewModel.WarningMessage);
            bridge.HandleMessage("{\"Name\":\"DashboardViewerInitialized\"}");
            await Task.Delay(1000);
            Assert.Null(page.ViewModel.WarningMessage);

            // The title's picker lists the project's other dashboard; picking it shows it.
            await program.TapAsync(page.ViewModel.PickDashboardCommand);
            await program.PickAsync("Quality overview");
            await program.ShownAsync<DashboardViewerContentPage>(p => p.ViewModel.DashboardTitle == "Quality overview");
        }

        /// <summary>
        /// The side menu's About, then Acknowledgements, lists the packages the program uses.
        /// </summary>
        [Fact]
        public async Task TheCreditsListShows()
        {
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            program.OpenSideMenu(); // the drawer's toggle

            View About() => program.Views.OfType<Expander>().SingleOrDefault(e => (e.BindingContext as MenuItemViewModel)?.Title == Strings.MenuItemAboutTitle)?.Header;
            await program.ShownAsync<MainSideMenuContentPage>(_ => About() != null);
            await program.TouchAsync(About());
            await program.TapAsync(program.Views.Select(v => v.BindingContext).OfType<MenuItemViewModel>().Distinct().Single(m => m.Title == Strings.MenuItemAcknowledgmentsTitle).OnClickCommand);

            await program.ShownAsync<CreditListContentPage>(p => program.Views.Any(v => (v.BindingContext as CreditItemViewModel)?.Title == "Xamarin.Forms"));
        }

        /// <summary>
        /// The side menu's Tools, then Diagnostic, opens the diagnostic runner, where "Report an
        /// error" runs and passes.
        /// </summary>
        [Fact]
        public async Task TheDiagnosticRunnerRunsReportAnError()
        {
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            await program.TapToolAsync(Strings.MenuItemDiagnosticRunnerTitle);

            DiagnosticScenarioViewModel ReportAnError() => program.Views.Select(v => v.BindingContext).OfType<DiagnosticScenarioViewModel>().FirstOrDefault(s => s.Title == Strings.DiagnosticCrashReportingReportErrorDiagnosticScenarioTitle);
            await program.ShownAsync<DiagnosticRunnerContentPage>(_ => ReportAnError() != null);
            var reportAnError = ReportAnError();
            await program.TapAsync(reportAnError.RunCommand);
            await program.ShownAsync<DiagnosticRunnerContentPage>(_ => reportAnError.Result?.IsSuccess == true);
        }

        /// <summary>
        /// The side menu's Tools, then Feature preview, lists the previews the build offers, each off; one switched
        /// on, then off, shows so when the page is opened again.
        /// </summary>
        [Fact]
        public async Task FeaturePreviewsAreListedOffAndSwitchingOneIsKept()
        {
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");

            async Task<IFeaturePreviewViewModel[]> PreviewsAsync()
            {
                await program.TapToolAsync(Strings.MenuItemFeaturePreviewTitle);
                IFeaturePreviewViewModel[] Shown() => program.Views.Select(v => v.BindingContext).OfType<IFeaturePreviewViewModel>().Distinct().ToArray();
                var page = await program.ShownAsync<FeaturePreviewListContentPage>(_ => Shown().Length == 7);
                var previews = Shown();
                await program.TapAsync(page.ViewModel.BackCommand);
                await program.ShownAsync<Page>(p => p is not FeaturePreviewListContentPage);
                return previews;
            }

            var previews = await PreviewsAsync();
            Assert.Contains(previews, p => p.Name == Strings.FeaturePreviewApplicationContextRestorerFeaturePreviewName);
            Assert.Contains(previews, p => p.Name == Strings.FeaturePreviewImageEditorServiceSelectionFeaturePreviewName);
            Assert.All(previews, p => Assert.False(p.IsEnabled));

            await program.SwitchFeaturePreviewAsync(Strings.FeaturePreviewManagedHttpMessageHandlerFeatureName, true);
            Assert.True((await PreviewsAsync()).Single(p => p.Name == Strings.FeaturePreviewManagedHttpMessageHandlerFeatureName).IsEnabled);
            await program.SwitchFeaturePreviewAsync(Strings.FeaturePreviewManagedHttpMessageHandlerFeatureName, false);
            Assert.All(await PreviewsAsync(), p => Assert.False(p.IsEnabled));
        }

        /// <summary>
        /// The side menu's Tools, then Check for updates, reads the app's listing on the store: a higher version there
        /// opens "Update available" (declined here); the installed version tells the user no update is available.
        /// </summary>
        [Fact]
        public async Task CheckForUpdatesReadsTheStoresListing()
        {
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            var package = program.MainApp.PackageName;
            var installed = program.MainApp.PackageManager.GetPackageInfo(package, 0).VersionName;

            async Task CheckForUpdatesAsync(string listed)
            {
                using var store = new CompanyServer($"--Store:{package}={listed}");
                Environment.SetEnvironmentVariable("PROGRAM_STORE_URL", store.Url);
                int snackbars;
                lock (Snackbar.Shown)
                    snackbars = Snackbar.Shown.Count;
                await program.TapToolAsync(Strings.MenuItemCheckForAppUpdateTitle);

                // The user reads the answer while the store is there.
                for (var i = 0; i < 300 && !global::Android.App.Dialog.Shown.Any(d => d.Title == Strings.ApplicationUpdaterUpdateAvailableDialogTitle); i++)
                {
                    lock (Snackbar.Shown)
                        if (Snackbar.Shown.Skip(snackbars).Any())
                            break;
                    await Task.Delay(100);
                }
            }

            try
            {
                await CheckForUpdatesAsync($"{Version.Parse(installed).Major + 1}.0.0");
                Assert.Contains(global::Android.App.Dialog.Shown, d => d.Title == Strings.ApplicationUpdaterUpdateAvailableDialogTitle);
                await RunningProgram.PressAsync(Strings.ButtonCancelTitle);

                int snackbars;
                lock (Snackbar.Shown)
                    snackbars = Snackbar.Shown.Count;
                await CheckForUpdatesAsync(installed);
                lock (Snackbar.Shown)
                    Assert.Contains(Snackbar.Shown.Skip(snackbars), s => s.Text == Strings.ApplicationUpdaterNoUpdateAvailableMessage);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROGRAM_STORE_URL", null);
            }
        }

        /// <summary>
        /// A listing page that shows the version under "Current Version" offers the version it shows there.
        /// </summary>
        [Fact]
        public async Task CheckForUpdatesReadsTheCurrentVersionOfAListingPage()
        {
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            var listed = $"{Version.Parse(program.MainApp.PackageManager.GetPackageInfo(program.MainApp.PackageName, 0).VersionName).Major + 1}.0.0";
            using var store = new LocalHttpServer((path, body) => (200, System.Text.Encoding.UTF8.GetBytes(
                $"<html><body><div>Current Version</div><span><div><span>{listed}</span></div></span></body></html>")));
            Environment.SetEnvironmentVariable("PROGRAM_STORE_URL", store.BaseUri.ToString());
            try
            {
                await program.TapToolAsync(Strings.MenuItemCheckForAppUpdateTitle);
                for (var i = 0; i < 300 && !global::Android.App.Dialog.Shown.Any(d => d.Title == Strings.ApplicationUpdaterUpdateAvailableDialogTitle); i++)
                    await Task.Delay(100);

                Assert.Contains(global::Android.App.Dialog.Shown.OfType<AndroidX.AppCompat.App.AlertDialog>(), d => d.Message == string.Format(Strings.ApplicationUpdaterUpdateAvailableDialogMessage, listed));
                await RunningProgram.PressAsync(Strings.ButtonCancelTitle);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PROGRAM_STORE_URL", null);
            }
        }

        /// <summary>
        /// The app's diagnostics shortcut, tapped once the app has run, opens the diagnostic page,
        /// whose "export app metadata" shares the metadata encrypted with the project's public key:
        /// the AES key and IV, each sealed in one 2048-bit RSA block, then the cipher text.
        /// </summary>
        [Fact]
        public async Task ExportingAppMetadataSharesItEncrypted()
        {
            // Ended again at the end, once the shortcut's activity has run in it.
            using var program = RunningProgram.Start();
            await program.ShownAsync<OnboardingContentPage>();
            program.Dispose();
            var shortcut = new MainActivity
            {
                Application = program.MainApp,
                Intent = new Intent(program.MainApp, typeof(MainActivity)).SetAction(AppActionManager.AppActionIntentAction).PutExtra(AppActionManager.AppActionIdExtraKey, AppActionManager.AppDiagnosticsActionId)
            };
            new Instrumentation().CallActivityOnCreate(shortcut, null);

            var page = await program.ShownAsync<AppDiagnosticContentPage>();
            var shared = Xamarin.Essentials.Share.Requests.Count;
            await program.TapAsync((ICommand)page.ViewModel.Actions.SelectMany(g => g).Single(a => a.Name == Strings.AppDiagnosticExportAppMetaDataActionTitle).Command);

            for (var i = 0; i < 100 && Xamarin.Essentials.Share.Requests.Count == shared; i++)
                await Task.Delay(100);
            var text = Assert.IsType<Xamarin.Essentials.ShareTextRequest>(Xamarin.Essentials.Share.Requests.Last()).Text;
            var parts = text.Split(';');
            Assert.Equal(3, parts.Length);
            Assert.All(new[] { parts[0].TrimStart('['), parts[1].TrimEnd(']') }, sealedKey => Assert.Equal(256, Convert.FromBase64String(sealedKey).Length));
            Assert.NotEmpty(Convert.FromBase64String(parts[2]));
        }

        /// <summary>
        /// The viewer of a recording session started on the debug page (of the size given, typed first) and stopped a
        /// second later, once it lists the lines.
        /// </summary>
        private static async Task<LogRecordingSessionViewerViewModel> RecordedSessionViewerAsync(RunningProgram program, uint? size = null)
        {
            await program.TapAsync(await program.ShortcutAsync(Strings.ProjectLaunchPadShortcutItemDebugTitle));
            var debug = (await program.ShownAsync<DebugContentPage>()).ViewModel;
            if (size != null)
            {
                program.Type(size.ToString(), e => e.Placeholder == Strings.DebugLogRecordingSessionSizePlaceholder);
                await program.ShownAsync<DebugContentPage>(_ => debug.LogSize == size);
            }

            await program.TapAsync(debug.StartLogRecordingSessionCommand);
            await Task.Delay(1000);
            await program.TapAsync(debug.StopLogRecordingSessionCommand);
            await program.TapAsync(debug.ShowLogRecordingSessionCommand);
            return (await program.ShownAsync<LogRecordingSessionViewerContentPage>(_ => program.Views.Any(v => v.BindingContext is LogRecordingSessionViewerViewModel.LogRecordViewModel))).ViewModel;
        }

        /// <summary>The settings page, once it shows the stored settings (the company URL typed at sign-in).</summary>
        private async Task<SettingsContentPage> OpenSettingsAsync(RunningProgram program)
        {
            await program.TapAsync(await program.ShortcutAsync(Strings.ProjectLaunchPadShortcutItemSettingsTitle));
            return await program.ShownAsync<SettingsContentPage>(p => p.ViewModel.CompanyUrlViewModel.ApiUrl == _server.Url && ((ICommand)p.ViewModel.SaveCommand).CanExecute(null));
        }

        /// <summary>
        /// A filter that is no regular expression, typed in the recording session's viewer and applied,
        /// throws nothing unhandled (which ends an app's process), and the viewer still lists the lines.
        /// </summary>
        [Fact]
        public async Task AnInvalidFilterAppliedInTheRecordingViewerThrowsNothing()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var viewer = await RecordedSessionViewerAsync(program);

            var unhandled = new System.Collections.Concurrent.ConcurrentQueue<Exception>();
            EventHandler<global::Android.Runtime.RaiseThrowableEventArgs> record = (_, e) => unhandled.Enqueue(e.Exception);
            global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += record;
            try
            {
                program.Type("(", e => e is SearchBar);
                await program.TapAsync(viewer.ApplyFilterCommand);
                await Task.Delay(1000);
            }
            finally
            {
                global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser -= record;
            }

            Assert.DoesNotContain(unhandled, e => e.ToString().Contains(nameof(System.Text.RegularExpressions.RegexParseException)));
            Assert.NotEmpty(viewer.Logs);
        }

        /// <summary>
        /// A recording session of size zero, started on the debug page, keeps the line logged last: stopped, its
        /// viewer lists that one line.
        /// </summary>
        [Fact]
        public async Task ARecordingSessionOfSizeZeroListsTheLastLineLogged()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var viewer = await RecordedSessionViewerAsync(program, 0);

            Assert.Single(viewer.Logs);
        }
    }
}
