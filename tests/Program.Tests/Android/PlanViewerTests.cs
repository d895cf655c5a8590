using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Location;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Add;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.Controls.WebView;
using TalreRen.Forms.Droid.Implementation.Presentation.UI.Generic;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.LinkField.Add;
using TalreRen.Forms.View.LinkField.ViewEdit;
using TalreRen.Forms.View.Location;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Forms.View.PlanViewer.Add;
using TalreRen.Forms.View.PlanViewer.Detail;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Forms.View.Project.LaunchPad;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// The plan viewer, from the start: the drawing it shows and its search.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class PlanViewerTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public PlanViewerTests(CompanyServer server) => _server = server;

        /// <summary>
        /// Opens the plans from the launch pad (or as the function given opens them, the viewer's page on top or
        /// embedded in the page on top) and plays the viewer's page in its web view: the page reports it is initialized, ready, and once it is given the drawing, loaded (it gives the
        /// id of the drawing it was given). Gives the page and its web view once the drawing, its locations and (unless
        /// it shows none) its issues are sent.
        /// </summary>
        private static async Task<(PlanViewerContentPage Page, global::Android.Webkit.WebView WebView)> PlansShownAsync(RunningProgram program, Func<Task> open = null, bool issuesShown = true)
        {
            BaseFeatureItemViewModel ViewPlans() => program.Views.Select(v => v.BindingContext).OfType<BaseFeatureItemViewModel>().FirstOrDefault(f => f.Title == Strings.ProjectLaunchPadFeatureViewPlansTitle);
            if (open == null)
                await program.ShownAsync<ProjectLaunchPadContentPage>(_ => ViewPlans() != null);
            await (open?.Invoke() ?? program.TapAsync(ViewPlans().FeatureCommand));

            global::Android.Webkit.WebView NativeWebView() => program.Views.OfType<PlanViewerWebView>().SingleOrDefault() is { } view
                ? ((ViewRenderer<WebView, global::Android.Webkit.WebView>)Platform.GetRenderer(view))?.Control
                : null;
            await program.ShownAsync<Page>(_ => NativeWebView()?.Url?.EndsWith("index.html#/plan-viewer") == true);
            var page = program.Views.OfType<PlanViewerContentPage>().First();
            var webView = NativeWebView();
            string drawingId = null;
            webView.Page = script =>
            {
                var drawing = Regex.Match(script, @"setDrawing\(\{drawing: (.*) \}\)$");
                if (drawing.Success)
                    drawingId = (string)JObject.Parse(drawing.Groups[1].Value)["drawingId"];
                return script == "talreren.planViewer.getDrawing().id" && drawingId != null ? JsonConvert.SerializeObject(drawingId) : null;
            };

            var bridge = (WebViewWebViewDelegate.JSBridge)webView.JavascriptInterfaces["jsBridge"];
            bridge.HandleMessage("{\"Name\":\"TalreRenWrapperInitialized\"}");
            await program.ShownAsync<Page>(_ => webView.EvaluatedScripts.Contains("setPlanViewerEventHandler()"));
            bridge.HandleMessage("{\"Name\":\"PlanViewerReady\"}");
            await program.ShownAsync<Page>(_ => drawingId != null);
            bridge.HandleMessage("{\"Name\":\"PlanViewerLoaded\"}");
            await program.ShownAsync<Page>(_ => webView.EvaluatedScripts.Any(s => s.StartsWith("window.talreren.planViewer.setLocations"))
                                               && (!issuesShown || webView.EvaluatedScripts.Contains("setAccumulatedIssues();")));
            return (page, webView);
        }

        /// <summary>
        /// A new location added from the more-actions menu and placed on the plan: the add popup, once it shows.
        /// </summary>
        private static async Task<AddEditLocationPopupPage> PlaceNewLocationAsync(RunningProgram program, PlanViewerContentPage page, global::Android.Webkit.WebView webView)
        {
            var sent = webView.EvaluatedScripts.Count;
            await program.TapMenuItemAsync(page.ViewModel.AddLocationCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => webView.EvaluatedScripts.Skip(sent).Any(s => s.StartsWith("add({'type': 'location'")));
            await program.TapAsync(page.ViewModel.PlanViewerControlViewModel.PlaceNewLocationCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => webView.EvaluatedScripts.Skip(sent).Contains("confirmAdd()"));
            Send(webView, "PlanViewerConfirmAddLocation", new { X = 0.6, Y = 0.7, LocationIds = new[] { "tempLocation1" } });
            return await program.ShownAsync<AddEditLocationPopupPage>(p => p.ViewModel?.Title == Strings.PlanViewerAddEditLocationCreateActionTitle);
        }

        /// <summary>The page's message to the app, as its script sends it through the bridge.</summary>
        private static void Send(global::Android.Webkit.WebView webView, string name, object data) =>
            ((WebViewWebViewDelegate.JSBridge)webView.JavascriptInterfaces["jsBridge"]).HandleMessage(JsonConvert.SerializeObject(new { Name = name, Data = JsonConvert.SerializeObject(data) }));

        /// <summary>Taps the row of the search results bound to the item matching, as a user taps it in the list.</summary>
        private static void TapResult(RunningProgram program, Func<BaseSearchResultItemViewModel, bool> match)
        {
            var list = program.Views.OfType<ListView>().Single(l => l.ItemsSource is IEnumerable groups && groups.Cast<IEnumerable>().Any(g => g.Cast<object>().Any()));
            var groups = list.ItemsSource.Cast<IEnumerable>().Select(g => g.Cast<BaseSearchResultItemViewModel>().ToList()).ToList();
            var group = groups.FindIndex(g => g.Any(match));
            list.NotifyRowTapped(group, groups[group].FindIndex(r => match(r)));
        }

        /// <summary>Taps the location on the plan: the page reports the location clicked.</summary>
        private static void TapLocation(global::Android.Webkit.WebView webView, string locationId) =>
            ((WebViewWebViewDelegate.JSBridge)webView.JavascriptInterfaces["jsBridge"])
            .HandleMessage(JsonConvert.SerializeObject(new { Name = "PlanViewerLocationClick", Data = JsonConvert.SerializeObject(new { LocationIds = new[] { locationId } }) }));

        /// <summary>
        /// "View plans" shows the default drawing: the viewer is sent the drawing, its location and its issue. Its
        /// search, opened and switched to locations, finds nothing for "zzz" and the Lobby for "Lob"; picking the
        /// Lobby centres the viewer on it.
        /// </summary>
        [Fact]
        public async Task ThePlanViewerShowsTheDrawingAndCentresOnALocationPickedInItsSearch()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var (page, webView) = await PlansShownAsync(program);

            var scripts = webView.EvaluatedScripts.ToList();
            Assert.Contains(scripts, s => s.Contains("\"drawingId\":\"d-level1\""));
            var locations = Regex.Match(scripts.Last(s => s.StartsWith("window.talreren.planViewer.setLocations")), @"locations : (.*) \}\);$").Groups[1].Value;
            var lobby = JArray.Parse(locations).Single(l => (string)l["title"] == "Lobby");
            Assert.Contains(scripts, s => s.StartsWith("accumulateIssues(") && s.Contains("\"id\":\"i-crack\""));

            // The search, switched to locations once it shows its mode.
            var search = page.ViewModel.PlanViewerSearchViewModel;
            await program.TapAsync(page.ViewModel.SetPlanViewerModeCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => search.SearchMode == SearchMode.Drawing);
            await program.TapAsync(search.ToggleSearchModeCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<SearchBar>().SingleOrDefault()?.Placeholder == Strings.PlanViewerSearchModeSearchLocationPlaceholder
                                                             && program.Views.OfType<Button>().Any(b => b.Text == Strings.PlanViewerSearchModeLocationTitle));

            LocationSearchResultItemViewModel Lobby() => program.Views.Select(v => v.BindingContext).OfType<LocationSearchResultItemViewModel>().FirstOrDefault(r => r.Title == "Lobby");
            program.Type("zzz");
            await program.ShownAsync<PlanViewerContentPage>(_ => search.SearchFilterText == "zzz" && !search.SearchInProgress && !search.SearchResults.Any());
            Assert.Null(Lobby());
            program.Type("Lob");
            await program.ShownAsync<PlanViewerContentPage>(_ => Lobby() != null);

            var sent = webView.EvaluatedScripts.Count;
            TapResult(program, r => r == Lobby());
            await program.ShownAsync<PlanViewerContentPage>(_ => webView.EvaluatedScripts.Skip(sent).Any(s => s.StartsWith("moveToSelectedPosition(")));
            var position = Regex.Match(webView.EvaluatedScripts.Skip(sent).First(s => s.StartsWith("moveToSelectedPosition(")), @"position: (.*)\}\)$").Groups[1].Value;
            Assert.Equal(((double)lobby["x"], (double)lobby["y"]), ((double)JObject.Parse(position)["x"], (double)JObject.Parse(position)["y"]));
        }

        /// <summary>
        /// A location is added from the more-actions menu: placed on the plan, it is saved with its title and
        /// reference and found by the location search; edited from the menu a long press on it shows (which offers it
        /// while it is not on the server yet), its new title is found; pushed from the project list's row, another
        /// member's device finds it.
        /// </summary>
        [Fact]
        public async Task ALocationPlacedOnThePlanIsSavedFoundEditedAndPushed()
        {
            using (var program = RunningProgram.Start())
            {
                await program.LaunchPadAsync(_server.Url);
                var (page, webView) = await PlansShownAsync(program);

                var add = await PlaceNewLocationAsync(program, page, webView);
                program.Type("Stairwell", e => e.Placeholder == Strings.PlanViewerAddEditLocationLocationTitleLabelTitle);
                program.Type("ST-1", e => e.Placeholder == Strings.PlanViewerAddEditLocationLocationExternalReferenceLabelTitle);
                await program.TapAsync(add.ViewModel.SaveCommand);
                await LocationFoundAsync(program, page, "Stair", "Stairwell");

                await program.ShownAsync<PlanViewerContentPage>(_ => Locations(webView).Any(l => (string)l["title"] == "Stairwell"));
                Send(webView, "PlanViewerLocationPress", new { LocationIds = new[] { (string)Locations(webView).Single(l => (string)l["title"] == "Stairwell")["id"] } });
                await RunningProgram.PressItemAsync(Strings.PlanViewerEditLocationDialogItemTitle);
                var edit = await program.ShownAsync<AddEditLocationPopupPage>(p => p.ViewModel?.Title == Strings.PlanViewerAddEditLocationEditActionTitle && p.ViewModel.LocationTitle == "Stairwell");
                Assert.Equal("ST-1", edit.ViewModel.LocationExternalReference);
                program.Type("Stairwell North", e => e.Placeholder == Strings.PlanViewerAddEditLocationLocationTitleLabelTitle);
                await program.TapAsync(edit.ViewModel.SaveCommand);
                await LocationFoundAsync(program, page, "North", "Stairwell North");

                await program.TapAsync(page.ViewModel.BackCommand);
                await program.TapAsync(page.ViewModel.BackCommand);
                await program.TapAsync((await program.ShownAsync<ProjectLaunchPadContentPage>()).ViewModel.BackCommand);
                await program.TapRowAsync(r => r.SynchronizeProjectCommand);
                await program.RowAsync(r => r.OpenProjectCommand);
            }

            using var other = RunningProgram.Start();
            await other.LaunchPadAsync(_server.Url, "bruno.silva", "Quay-Side-7");
            var (plans, _) = await PlansShownAsync(other);
            await LocationFoundAsync(other, plans, "North", "Stairwell North");
        }

        /// <summary>The locations the viewer was last sent.</summary>
        private static JArray Locations(global::Android.Webkit.WebView webView) =>
            JArray.Parse(Regex.Match(webView.EvaluatedScripts.Last(s => s.StartsWith("window.talreren.planViewer.setLocations")), @"locations : (.*) \}\);$").Groups[1].Value);

        /// <summary>The plan viewer's search, switched to locations, finds the location of the title given for the text typed.</summary>
        private static async Task LocationFoundAsync(RunningProgram program, PlanViewerContentPage page, string text, string title)
        {
            var search = page.ViewModel.PlanViewerSearchViewModel;
            await program.TapAsync(page.ViewModel.SetPlanViewerModeCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => search.SearchMode == SearchMode.Drawing || search.SearchMode == SearchMode.Location);
            if (search.SearchMode == SearchMode.Drawing)
                await program.TapAsync(search.ToggleSearchModeCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<SearchBar>().SingleOrDefault()?.Placeholder == Strings.PlanViewerSearchModeSearchLocationPlaceholder);
            program.Type(text);
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.Select(v => v.BindingContext).OfType<LocationSearchResultItemViewModel>().Any(r => r.Title == title));
        }

        /// <summary>
        /// The plans open again once left, from the launch pad's tile and from a location's code scanned by its QR code
        /// search: each time the viewer is sent its drawing.
        /// </summary>
        [Fact]
        public async Task ThePlanViewerOpensAgainFromTheTileAndFromTheQrCodeSearch()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var (page, _) = await PlansShownAsync(program);
            await program.TapAsync(page.ViewModel.BackCommand);
            (page, _) = await PlansShownAsync(program);
            await program.TapAsync(page.ViewModel.BackCommand);

            ScannerAndPushTests.PointCameraAt("locationId=l-lobby");
            try
            {
                await PlansShownAsync(program, () => ScannerAndPushTests.SearchAsync(program, Strings.ProjectLaunchPadShortcutItemLocationAndItemSearchLocationDialogOptionTitle));
            }
            finally
            {
                ScannerAndPushTests.PointCameraAt(null);
            }
        }

        /// <summary>
        /// A location tapped on the plan, as the page reports it: its detail opens in the left panel, with its title
        /// and its items by kind, an observation and an inspection; the viewer's "Add item" lists the kinds of item.
        /// </summary>
        [Fact]
        public async Task ALocationTappedOnThePlanShowsItsItemsAndAddItemListsTheirKinds()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var (page, webView) = await PlansShownAsync(program);

            TapLocation(webView, "l-lobby");
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Lobby" && l.BindingContext is LocationDetailViewModel));
            await program.ExpandAsync("Quality");
            bool Counted(string kind)
            {
                var labels = program.Views.OfType<Label>().ToList();
                return labels.Any(l => l.Text == kind && labels.Any(c => c.Text == "1" && c.BindingContext == l.BindingContext));
            }
            await program.ShownAsync<PlanViewerContentPage>(_ => Counted("Observations") && Counted("Inspections"));

            await program.TapAsync(page.ViewModel.AddPlanViewerItemCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<PlanViewerSelectItemToAddContentPage>().Any());
            await program.ExpandAsync("Quality");
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<Label>().Count(l => l.Text is "Observations" or "Inspections") == 2);
        }

        /// <summary>
        /// The + of a location tapped on the plan lists the kinds of item; an observation picked there, its fields
        /// filled and saved, is added at the location: the viewer is sent it beside the seed's, both at the Lobby.
        /// </summary>
        [Fact]
        public async Task AnObservationIsAddedAtALocationFromItsPanel()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var (_, webView) = await PlansShownAsync(program);

            TapLocation(webView, "l-lobby");
            PlanViewerLocationDetailContentPage Detail() => program.Views.OfType<PlanViewerLocationDetailContentPage>().FirstOrDefault(p => p.ViewModel != null);
            await program.ShownAsync<PlanViewerContentPage>(_ => Detail() != null);
            await program.TapAsync(Detail().ViewModel.AddItemToLocationCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<PlanViewerSelectItemToAddContentPage>().Any());
            await program.ExpandAsync("Quality");
            // Observations is the first of the kinds listed.
            await program.TapAsync(program.Views.OfType<PlanViewerSelectItemToAddContentPage>().Single().ViewModel.SelectItemCommand);
            await program.PickAsync("Observation");

            var sent = webView.EvaluatedScripts.Count;
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel))).ViewModel;
            program.Type("Crack by the stairs", e => e.BindingContext is IssueEditTextFieldViewModel);
            program.Type("2", e => e.BindingContext is IssueEditIntegerFieldViewModel);
            await program.TapAsync(edit.IssueFields.OfType<IssueEditListFieldViewModel>().Single().ChangeValueCommand);
            await program.PickAsync("High");
            await program.TapAsync(edit.SaveCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => webView.EvaluatedScripts.Skip(sent).Any(s => s.StartsWith("accumulateIssues(") && Regex.Matches(s, "\"locationId\":\"l-lobby\"").Count == 2));
        }

        /// <summary>
        /// The viewer's page offers its views, each reached by a tap: home shows the project's main drawing; with the
        /// seed observation closed (from its detail), the plan hides it until the filter shows closed items, and hides
        /// it again; once an observation is added from the plan's +, the quick add saves another like it; a warning the
        /// viewer raises shows with its actions, and Reload makes the viewer anew.
        /// </summary>
        [Fact]
        public async Task ThePlanViewersHomeFilterQuickAddAndWarningAreReachedByTaps()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            await program.TapQualityTileAsync("Observations");
            var finder = (await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            await program.TapGestureAsync(finder.SelectIssueCommand);
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;
            await program.CloseIssueAsync(detail);
            await program.TapAsync(detail.BackCommand);
            await program.TapAsync((await program.ShownAsync<IssueFinderBackdropContentPage>()).ViewModel.BackCommand);
            var (page, webView) = await PlansShownAsync(program, issuesShown: false);
            Assert.DoesNotContain(webView.EvaluatedScripts, s => s.Contains("\"id\":\"i-crack\""));

            await program.TapAsync(page.ViewModel.PlanViewerNavigationViewModel.HomeCommand);
            await program.ShownAsync<PlanViewerContentPage>(p => p.ViewModel.DrawingTitle == "Level 1 plan");

            // The filter shows the closed observation, then hides it.
            var sent = webView.EvaluatedScripts.Count;
            await program.TapAsync(page.ViewModel.SetPlanViewerModeCommand, p => p is PlanViewerViewModel.PlanViewerMode.Filtering);
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.Any(v => v is Label { Text: var text } && text == Strings.PlanViewerFilterShowClosedItemMessage));
            await program.TapAsync(page.ViewModel.PlanViewerFilterViewModel.SetShowClosedItemsCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<Switch>().Single().IsToggled
                                                             && webView.EvaluatedScripts.Skip(sent).Any(s => s.StartsWith("accumulateIssues(") && s.Contains("\"id\":\"i-crack\"")));
            sent = webView.EvaluatedScripts.Count;
            await program.TapAsync(page.ViewModel.PlanViewerFilterViewModel.SetShowClosedItemsCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => !program.Views.OfType<Switch>().Single().IsToggled && webView.EvaluatedScripts.Skip(sent).Contains("setAccumulatedIssues();"));
            Assert.DoesNotContain(webView.EvaluatedScripts.Skip(sent), s => s.Contains("\"id\":\"i-crack\""));

            // An observation added from the plan's +; the quick add adds another like it.
            var issues = page.ViewModel.PlanViewerControlViewModel.Issues.Count;
            await program.TapAsync(page.ViewModel.BackCommand);
            await program.TapAsync(page.ViewModel.AddPlanViewerItemCommand);
            await ObservationAddedAtTheLobbyAsync(program, page, webView);
            await program.ShownAsync<PlanViewerContentPage>(_ => page.ViewModel.PlanViewerControlViewModel.Issues.Count == issues + 1);
            await program.TapAsync(page.ViewModel.QuickAddItemCommand);
            await program.TapAsync((await program.ShownAsync<PlanViewerQuickAddItemPopupPage>(p => p.ViewModel != null)).ViewModel.AddItemCommand);
            await ObservationSavedAsync(program);
            await program.ShownAsync<PlanViewerContentPage>(_ => page.ViewModel.PlanViewerControlViewModel.Issues.Count == issues + 2);

            // The warning the page's error raises shows with its actions; Reload makes the viewer's web view anew.
            var viewer = program.Views.OfType<PlanViewerWebView>().Single();
            Send(webView, "PlanViewerError", new { type = "unknown", message = "The page broke" });
            await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == Strings.PlanViewerRenderingExceptionErrorMessage)
                                                             && program.Views.OfType<Xamarin.Forms.Button>().Any(b => b.Text == Strings.InformativeMessageDismissActionTitle));
            await program.TapAsync(program.Views.OfType<Xamarin.Forms.Button>().Single(b => b.Text == Strings.PlanViewerRenderingExceptionReloadActionTitle).Command);
            await program.ShownAsync<PlanViewerContentPage>(_ => !program.Views.OfType<Label>().Any(l => l.Text == Strings.PlanViewerRenderingExceptionErrorMessage)
                                                             && program.Views.OfType<PlanViewerWebView>().SingleOrDefault() is { } shown && shown != viewer);
        }

        /// <summary>
        /// The drawing's bottom padding leaves room for the + at the page's foot: the margin and the distance from the
        /// page's bottom to the +'s top once the + shows (the viewer made anew by the warning's Reload), the margin
        /// alone while it is hidden, so the viewer, which may start before the drawing shows it, gets one or the other.
        /// </summary>
        [Fact]
        public async Task TheDrawingsBottomPaddingLeavesRoomForTheAddButton()
        {
            static double BottomPadding(global::Android.Webkit.WebView webView) => (double)JObject.Parse(Regex.Match(
                webView.EvaluatedScripts.Last(s => s.StartsWith("window.talreren.planViewer.setPadding")), @"padding : (.*) \}\);$").Groups[1].Value)["bottom"];
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var (page, webView) = await PlansShownAsync(program);
            var add = page.AddItemFloatingActionButton;
            await program.ShownAsync<PlanViewerContentPage>(_ => add.IsVisible && add.Height >= 0);
            Assert.InRange(BottomPadding(webView), 25, 25 + page.Height - add.Y + 1e-6);

            var viewer = program.Views.OfType<PlanViewerWebView>().Single();
            Send(webView, "PlanViewerError", new { type = "unknown", message = "The page broke" });
            var (_, reloaded) = await PlansShownAsync(program, async () =>
            {
                await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<Xamarin.Forms.Button>().Any(b => b.Text == Strings.PlanViewerRenderingExceptionReloadActionTitle));
                await program.TapAsync(program.Views.OfType<Xamarin.Forms.Button>().Single(b => b.Text == Strings.PlanViewerRenderingExceptionReloadActionTitle).Command);
                await program.ShownAsync<PlanViewerContentPage>(_ => program.Views.OfType<PlanViewerWebView>().SingleOrDefault() is { } shown && shown != viewer);
            });
            Assert.Equal(25 + page.Height - add.Y, BottomPadding(reloaded), 6);
        }

        /// <summary>
        /// A new observation is linked from the plan to the seed observation's link field: the field's "new items"
        /// opens the plan, whose + lists the kinds of item to add; the observation (its profile picked, its location
        /// tapped on the plan, its fields filled and saved) is selected, and Done links it to the field.
        /// </summary>
        [Fact]
        public async Task ANewIssueIsLinkedFromThePlanToTheObservationsLinkField()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            await program.TapQualityTileAsync("Observations");
            var finder = (await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            await program.TapGestureAsync(finder.SelectIssueCommand);
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;
            await program.TapMenuItemAsync(detail.EditIssueCommand);
            var observation = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel))).ViewModel;
            var field = program.Views.Select(v => v.BindingContext).OfType<IssueEditLinkFieldViewModel>().First();
            Assert.True(string.IsNullOrEmpty(field.Value));
            await program.TapAsync(field.EditCommand);
            var links = (await program.ShownAsync<ViewEditAllTypeLinkContentPage>(p => p.ViewModel != null)).ViewModel;

            LinkItemFromPlanViewerViewModel link = null;
            var (page, webView) = await PlansShownAsync(program, async () =>
            {
                await program.TapAsync(links.LinkNewItemsCommand);
                link = (await program.ShownAsync<LinkItemFromPlanViewerContentPage>(p => p.ViewModel != null)).ViewModel;
            }, issuesShown: false);
            await program.TapAsync(link.AddItemCommand);
            await program.ShownAsync<LinkItemFromPlanViewerContentPage>(_ => program.Views.OfType<PlanViewerSelectItemToAddContentPage>().Any());
            await ObservationAddedAtTheLobbyAsync(program, page, webView);
            await program.ShownAsync<LinkItemFromPlanViewerContentPage>(_ => link.SelectedItemsViewModel.SelectedCountTitle?.StartsWith("1 ") == true);
            await program.TapAsync(link.DoneCommand);
            await program.ShownAsync<IssueEditContentPage>(_ => field.Value == "1");
            await program.TapAsync(observation.SaveCommand);
            await program.ShownAsync<IssueDetailContentPage>();
        }
    

        /// <summary>
        /// An observation and an inspection added (not yet on the server) are each deleted from their detail while the
        /// detail's plan viewer shows them: the drawing's items, sent again without the item, raise no error in the
        /// viewer (the missing item was converted, which threw and ended the viewer's stream).
        /// </summary>
        [Fact]
        public async Task AnAddedItemDeletedFromItsDetailLeavesItsPlanViewerWithoutAnError()
        {
            // The stream's error ends in a task nobody observes, so it is read where it is thrown.
            var thrown = new System.Collections.Concurrent.ConcurrentQueue<Exception>();
            void Record(object _, System.Runtime.ExceptionServices.FirstChanceExceptionEventArgs e)
            {
                if (e.Exception is NullReferenceException && e.Exception.StackTrace?.Contains("WithStatusContext") == true)
                    thrown.Enqueue(e.Exception);
            }
            AppDomain.CurrentDomain.FirstChanceException += Record;
            try
            {
                using var program = RunningProgram.Start();
                await program.LaunchPadAsync(_server.Url);
                var finder = await program.NewObservationAsync();
                var seeded = finder.Results.Select(r => r.ClientId).ToList();
                await ObservationSavedAsync(program);
                var added = (await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == seeded.Count + 1)).ViewModel.Results.Single(r => !seeded.Contains(r.ClientId)).ClientId;
                await program.TapGestureAsync(finder.SelectIssueCommand);
                var issue = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel?.ClientId == added && p.ViewModel.PlanViewerControlViewModel?.Issues.Count == 1)).ViewModel;
                await program.TapMenuItemAsync(issue.DeleteIssueCommand);
                await RunningProgram.PressAsync(Strings.ButtonOkTitle, global::Android.Content.DialogButtonType.Positive);
                await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == seeded.Count);
                await program.TapAsync(finder.BackCommand);

                await program.AddInspectionAsync("REF-V");
                await program.TapAsync((await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel.CloseFormViewerCommand);
                var process = (await program.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel?.ExternalReference == "REF-V" && p.ViewModel.PlanViewerControlViewModel?.Processes.Count == 1)).ViewModel;
                await program.TapMenuItemAsync(process.DeleteProcessCommand);
                await RunningProgram.PressAsync(Strings.ButtonOkTitle);
                await program.ShownAsync<ProcessFinderBackdropContentPage>();
                await Task.Delay(1000);
            }
            finally
            {
                AppDomain.CurrentDomain.FirstChanceException -= Record;
            }

            Assert.Empty(thrown);
        }

        /// <summary>
        /// Adds an observation from the item kinds the plan shows (its "Observation" profile, placed at the Lobby tapped
        /// on the plan), its fields filled and saved.
        /// </summary>
        private static async Task ObservationAddedAtTheLobbyAsync(RunningProgram program, PlanViewerContentPage page, global::Android.Webkit.WebView webView)
        {
            await program.ExpandAsync("Quality");
            var kinds = program.Views.OfType<PlanViewerSelectItemToAddContentPage>().Single().ViewModel;
            await program.TapAsync(kinds.SelectItemCommand, k => (k as ItemGroupViewModel)?.Title == "Observations");
            await program.PickAsync("Observation");
            await program.ShownAsync<Page>(_ => page.ViewModel.PlanViewerControlViewModel.SelectLocationSession != null);
            TapLocation(webView, "l-lobby");
            await ObservationSavedAsync(program);
        }

        /// <summary>Fills the fields of the new observation the edit page shows and saves it.</summary>
        private static async Task ObservationSavedAsync(RunningProgram program)
        {
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            program.Type("Handrail loose", e => e.BindingContext is IssueEditTextFieldViewModel);
            program.Type("1", e => e.BindingContext == edit.IssueFields.OfType<IssueEditIntegerFieldViewModel>().Single());
            await program.TapAsync(edit.IssueFields.OfType<IssueEditListFieldViewModel>().Single().ChangeValueCommand);
            await program.PickAsync("High");
            await program.TapAsync(edit.SaveCommand);
        }

        /// <summary>
        /// A new observation's location picker, which keeps one location, keeps the one picked last: the Lobby
        /// picked, then the Stairwell (placed on the plan first), only the Stairwell is selected when Set is tapped,
        /// the location the observation is added at.
        /// </summary>
        [Fact]
        public async Task TheNewObservationsLocationPickerKeepsTheLocationPickedLast()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            var (page, webView) = await PlansShownAsync(program);
            var add = await PlaceNewLocationAsync(program, page, webView);
            program.Type("Stairwell", e => e.Placeholder == Strings.PlanViewerAddEditLocationLocationTitleLabelTitle);
            await program.TapAsync(add.ViewModel.SaveCommand);
            await program.ShownAsync<PlanViewerContentPage>(_ => Locations(webView).Any(l => (string)l["title"] == "Stairwell"));
            await program.TapAsync(page.ViewModel.BackCommand);

            await program.TapQualityTileAsync("Observations");
            var finder = (await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            await program.TapAsync(finder.AddItemCommand);
            await program.PickAsync("Observation");
            var picker = (await program.ShownAsync<TalreRen.Forms.View.Picker.Location.LocationOnDrawingPickerContentPage>()).ViewModel;
            foreach (var location in new[] { "Lobby", "Stairwell" })
            {
                await program.TapAsync(picker.ChangeLocationCommand);
                await program.PickAsync(location);
                await program.ShownAsync<Page>(_ => picker.SelectedLocationName == location && picker.SelectedValues.Any(v => v.LocationTitle == location));
            }

            Assert.Equal(new[] { "Stairwell" }, picker.SelectedValues.Select(v => v.LocationTitle));
            await program.TapAsync(picker.SetCommand);
            await program.ShownAsync<IssueEditContentPage>(p => p.ViewModel != null);
        }
    }
}
