using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Presentation.Resources.i18n;
using Presentation.ViewModel.DocumentRepository;
using Presentation.ViewModel.Menu;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using Program.Tests.Server;
using Program.Tests.Views;
using Syncfusion.SfPdfViewer.XForms;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.DocumentPreview;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.View.DocumentRepository;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Menu;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server, through the scopes the app begins at sign-in and
    /// at a project's opening: the project list with its side menu, a project opened, left,
    /// synchronised from its launch pad and from its row, opened again with its plans, and the launch pad's shortcuts.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ScopesFromTheStartTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public ScopesFromTheStartTests(CompanyServer server) => _server = server;

        /// <summary>
        /// The row shown once it can synchronise and stays so a while: the synchronisation the
        /// launch pad asks for starts a moment after the list shows (and may end before it is seen).
        /// </summary>
        private static async Task<ProjectViewModel> SettledRowAsync(RunningProgram program)
        {
            ProjectViewModel row;
            do
            {
                row = await program.RowAsync(r => r.SynchronizeProjectCommand);
                await Task.Delay(1500);
            }
            while (row != await program.RowAsync(r => r.SynchronizeProjectCommand));

            return row;
        }

        /// <summary>Whether the command can run, as its view shows it enabled.</summary>
        private static bool CanRun(ICommand command) => command?.CanExecute(null) == true;

        private static BaseFeatureItemViewModel ViewPlans(RunningProgram program) =>
            program.Views.Select(v => v.BindingContext).OfType<BaseFeatureItemViewModel>().FirstOrDefault(f => f.Title == Strings.ProjectLaunchPadFeatureViewPlansTitle);

        /// <summary>The launch pad once its features show (they are made in the background), as a user sees it before leaving it.</summary>
        private static Task<ProjectLaunchPadContentPage> LaunchPadAsync(RunningProgram program) =>
            program.ShownAsync<ProjectLaunchPadContentPage>(_ => ViewPlans(program) != null);

        /// <summary>Signs in, downloads the project from its row in offline mode and opens it.</summary>
        private async Task<ProjectLaunchPadContentPage> OpenedAsync(RunningProgram program)
        {
            await program.DownloadAsync(_server.Url);
            await program.TapRowAsync(r => r.OpenProjectCommand);
            return await LaunchPadAsync(program);
        }

        /// <summary>Signs in, downloads and opens the project, then taps the launch pad's document repository shortcut.</summary>
        private async Task OpenRepositoryAsync(RunningProgram program)
        {
            await OpenedAsync(program);
            await program.TapAsync(await program.ShortcutAsync(Strings.ProjectLaunchPadShortcutItemDocumentRepositoryTitle));
        }

        /// <summary>The row of the document named so on the page on top, if it shows.</summary>
        private static DocumentViewModel DocumentRow(RunningProgram program, string name) =>
            program.Views.Select(v => v.BindingContext).OfType<DocumentViewModel>().FirstOrDefault(d => d.Name == name);

        [Fact]
        public async Task AProjectOpenedLeftAndSynchronisedFromItsLaunchPadAndItsRowOpensAgainWithItsPlans()
        {
            var tracked = Crashes.TrackedErrors.Count;
            using var program = RunningProgram.Start();

            await program.TapAsync((await OpenedAsync(program)).ViewModel.BackCommand);
            Assert.NotEmpty(((MainSideMenuViewModel)((FlyoutPage)(await program.ShownAsync<ProjectListContentPage>()).Parent.Parent).Flyout.BindingContext).MenuItems);
            await program.TapAsync((await program.RowAsync(r => r.OpenProjectCommand)).OpenProjectCommand);
            // No view of the launch pad is bound to its project's synchronisation.
            await (await LaunchPadAsync(program)).ViewModel.ProjectViewModel.SynchronizeProjectCommand.Execute();
            var row = await SettledRowAsync(program);
            await program.TapAsync(row.SynchronizeProjectCommand);
            await program.TapAsync((await program.RowAsync(r => r.OpenProjectCommand, row)).OpenProjectCommand);
            await LaunchPadAsync(program);
            await program.TapAsync(ViewPlans(program).FeatureCommand);

            // The plan viewer's web view is given its page.
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<PlanViewerWebView>().SingleOrDefault() is { } webView
                && ((ViewRenderer<WebView, global::Android.Webkit.WebView>)Platform.GetRenderer(webView))?.Control.Url?.EndsWith("index.html#/plan-viewer") == true);
            Assert.Empty(Crashes.TrackedErrors.Skip(tracked).Select(e => e.Exception.ToString()));
        }

        [Fact]
        public async Task TheDocumentRepositoryListsTheSeedDocumentASearchFindsItAndItsPreviewOpens()
        {
            using var program = RunningProgram.Start();
            await OpenRepositoryAsync(program);
            DocumentViewModel Row(string name) => DocumentRow(program, name);
            var repository = (DocumentRepositoryTabbedPage)(await program.ShownAsync<Page>(p => p.Parent is DocumentRepositoryTabbedPage && Row("Specifications.pdf") != null)).Parent;

            // The search tab, tapped as a user does.
            repository.CurrentPage = repository.Children.Last();
            await program.ShownAsync<Page>(p => p == repository.Children.Last());
            program.Type("Spec");
            await program.ShownAsync<Page>(p => p == repository.Children.Last() && Row("Specifications.pdf") != null);

            // The row found, tapped (its card's gesture): the preview opens with the document loaded.
            await program.TapGestureAsync(program.Views.OfType<TapGestureRecognizer>().First(g => (g.BindingContext as BindableObject)?.BindingContext == Row("Specifications.pdf")).Command);
            await program.ShownAsync<DocumentPreviewContentPage>(_ => program.Views.OfType<SfPdfViewer>().Any(v => v.SaveDocumentAsync().Result?.Length == 329)); // the seed's PDF
        }

        /// <summary>
        /// The repository's first tab: the specifications, held and current, offer no latest version; deleted locally from
        /// their swipe, they offer Download and no Select, their card's tap downloads them and the next opens their preview.
        /// </summary>
        [Fact]
        public async Task ADocumentDeletedLocallyOffersDownloadAndNoSelectAndItsCardDownloadsItThenOpensItsPreview()
        {
            using var program = RunningProgram.Start();
            await OpenRepositoryAsync(program);
            DocumentViewModel Row(string name) => DocumentRow(program, name);
            await program.ShownAsync<Page>(p => p.Parent is DocumentRepositoryTabbedPage && CanRun(Row("Specifications.pdf")?.SelectCommand));
            var specifications = Row("Specifications.pdf");
            Assert.False(CanRun(specifications.DownloadLatestVersionCommand));

            await program.TapAsync(specifications.DeleteLocallyCommand);
            await program.ShownAsync<Page>(_ => CanRun(specifications.DownloadCommand));
            Assert.False(CanRun(specifications.SelectCommand));
            await program.TapDocumentAsync("Specifications.pdf");
            await program.ShownAsync<DocumentPreviewContentPage>(_ => program.Views.OfType<SfPdfViewer>().Any(v => v.SaveDocumentAsync().Result?.Length == 329));
        }

        /// <summary>The seed's folder, in the repository's first tab, opens to list its document, which opens; Back returns to the folder, which is never deleted locally.</summary>
        [Fact]
        public async Task TheSeedsFolderOpensToListItsDocumentWhichOpensAndBackReturns()
        {
            using var program = RunningProgram.Start();
            await OpenRepositoryAsync(program);
            DocumentViewModel Row(string name) => DocumentRow(program, name);
            await program.ShownAsync<Page>(p => p.Parent is DocumentRepositoryTabbedPage && CanRun(Row("Drawings")?.SelectCommand));
            Assert.False(CanRun(Row("Drawings").DeleteLocallyCommand));

            await program.TapDocumentAsync("Drawings");
            await program.ShownAsync<Page>(_ => Row("Ground floor.pdf") != null && Row("Specifications.pdf") == null);
            await program.TapDocumentAsync("Ground floor.pdf");
            await program.TapAsync((await program.ShownAsync<DocumentPreviewContentPage>(_ => program.Views.OfType<SfPdfViewer>().Any(v => v.SaveDocumentAsync().Result?.Length == 330))).ViewModel.CloseCommand);
            await program.TapAsync(((DocumentRepositoryViewModel)(await program.ShownAsync<Page>(p => p.Parent is DocumentRepositoryTabbedPage)).Parent.BindingContext).DocumentListViewModel.NavigateBackCommand);
            await program.ShownAsync<Page>(_ => Row("Drawings") != null && Row("Specifications.pdf") != null && Row("Ground floor.pdf") == null);
        }

        [Fact]
        public async Task TheDownloadsTabCountsEachFileCategoryAndAllAndDocumentListTheSeedDocumentAndOpenItsPreview()
        {
            using var program = RunningProgram.Start();
            await OpenRepositoryAsync(program);
            var downloads = ((DocumentRepositoryTabbedPage)(await program.ShownAsync<Page>(p => p.Parent is DocumentRepositoryTabbedPage)).Parent).Children[2];
            await Device.InvokeOnMainThreadAsync(() => ((TabbedPage)downloads.Parent).CurrentPage = downloads); // its tab, tapped

            // A row a file category, with the count of the documents held.
            List<DownloadedDocumentCategoryViewModel> Categories() => program.Views.Select(v => v.BindingContext).OfType<DownloadedDocumentCategoryViewModel>().Distinct().ToList();
            string Count(int count) => string.Format(Strings.DocumentRepositoryDocumentBrowserFolderItemCountTitle, count);
            await program.ShownAsync<Page>(p => p == downloads && Categories().Select(c => (c.Name, c.Subtitle)).SequenceEqual(new[] {
                (Strings.DocumentRepositoryFileCategoryAllTitle, Count(2)), (Strings.DocumentRepositoryFileCategoryVideoTitle, Count(0)), (Strings.DocumentRepositoryFileCategoryAudioTitle, Count(0)),
                (Strings.DocumentRepositoryFileCategoryDocumentTitle, Count(2)), (Strings.DocumentRepositoryFileCategoryImageTitle, Count(0)) }));

            // A category opened lists the documents it holds (its back button leads to the categories again).
            async Task<List<string>> OpenAsync(string category)
            {
                await program.TapGestureAsync(Categories().Single(c => c.Name == category).OpenCommand);
                await program.ShownAsync<Page>(_ => program.Views.Select(v => v.BindingContext).OfType<DownloadedDocumentListViewModel>().Any(l => l.CategoryName == category));
                await Task.Delay(1000); // its documents are looked up in the background
                return program.Views.Select(v => v.BindingContext).OfType<DocumentViewModel>().Select(d => d.Name).Distinct().ToList();
            }

            Assert.Empty(await OpenAsync(Strings.DocumentRepositoryFileCategoryVideoTitle));
            foreach (var category in new[] { Strings.DocumentRepositoryFileCategoryAllTitle, Strings.DocumentRepositoryFileCategoryDocumentTitle })
            {
                await program.TapAsync(program.Views.OfType<TalreRen.Toolkit.XF.Controls.LocalNavigationContentView>().Single().PopNavigationStackCommand);
                Assert.Equal(new[] { "Ground floor.pdf", "Specifications.pdf" }, (await OpenAsync(category)).OrderBy(n => n));
                await program.TapDocumentAsync("Specifications.pdf");
                await program.TapAsync((await program.ShownAsync<DocumentPreviewContentPage>(_ => program.Views.OfType<SfPdfViewer>().Any(v => v.SaveDocumentAsync().Result?.Length == 329))).ViewModel.CloseCommand);
                await program.ShownAsync<Page>(p => p == downloads);
            }
        }

        [Fact]
        public async Task SigningOutFromTheSideMenuShowsTheSignInAndTracksNoError()
        {
            var tracked = Crashes.TrackedErrors.Count;
            using var program = RunningProgram.Start();
            await program.SignInAsync(_server.Url, "alice.martin", "Harbour-2026");
            program.OpenSideMenu(); // the drawer's toggle

            MenuItemViewModel SignOut() => program.Views.Select(v => v.BindingContext).OfType<MenuItemViewModel>().FirstOrDefault(m => m.Title == Strings.MenuItemSignOutTitle);
            await program.ShownAsync<MainSideMenuContentPage>(_ => SignOut() != null);
            await program.TapAsync(SignOut().OnClickCommand);

            await program.ShownAsync<AuthenticationCompanyUrlContentPage>();
            await Task.Delay(1000); // the side menu's providers built their items again a moment after the sign-in page showed
            Assert.Empty(Crashes.TrackedErrors.Skip(tracked).Select(e => e.Exception.ToString()));
        }

        [Fact]
        public async Task TheLaunchPadShowsEachShortcutWithItsOwnTitleAndCommand()
        {
            using var program = RunningProgram.Start();
            await OpenedAsync(program);

            // The NFC tag search needs an NFC adapter, which the host lacks.
            List<ShortcutItemViewModel> Shortcuts() => program.Views.Select(v => v.BindingContext).OfType<ShortcutItemViewModel>().Distinct().ToList();
            await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Shortcuts().Count == 6);
            var shortcuts = Shortcuts();
            Assert.Equal(new[] { Strings.ProjectLaunchPadShortcutItemDocumentRepositoryTitle, Strings.ProjectLaunchPadShortcutItemSupportTitle, Strings.ProjectLaunchPadShortcutItemQRCodeSearchTitle,
                Strings.ProjectLaunchPadShortcutItemSettingsTitle, Strings.ProjectLaunchPadShortcutItemDebugTitle, Strings.ProjectLaunchPadShortcutItemExternalCameraDiscoveryTitle }, shortcuts.Select(s => s.Title));
            Assert.Equal(6, shortcuts.Select(s => s.ShortcutCommand).Distinct().Count());
            await program.TapAsync(shortcuts[0].ShortcutCommand);
            await program.ShownAsync<Page>(p => p.Parent is DocumentRepositoryTabbedPage);
        }
    }
}
