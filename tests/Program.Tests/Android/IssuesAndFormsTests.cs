/*
 * End-to-end tests that start the app, sign in against the shared server fixture, download the
 * seed project and drive the launch pad, finders, pickers, edit pages, histories and form viewer
 * through the commands of their view models. Each test starts a RunningProgram, taps commands or
 * types, and waits with ShownAsync until a page and a predicate over its views hold, so the
 * assertions follow the app's asynchronous loading. Tests that check a push dispose the first
 * program and start another as a second member, who must pull the change from the same server. The
 * private helpers below are steps that several tests share, and the Collection attribute makes
 * xUnit run these tests one after another with the InputPopupTests collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.Views.InputMethods;
using Android.Widget;
using Data.RealmDatabase.Model.Issue;
using Newtonsoft.Json.Linq;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using Presentation.ViewModel.LinkField.ViewEdit;
using Presentation.ViewModel.Issue.History;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemController;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Program.Tests.Server;
using Program.Tests.Views;
using SkiaSharp;
using TalreRen.Forms.Controls;
using TalreRen.Forms.Implementation.ApplicationService.Media.ImageEditor.Skia;
using TalreRen.Forms.Implementation.ApplicationService.Media;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor;
using TalreRen.Forms.View.DocumentPreview;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.Process.AddEdit;
using TalreRen.Forms.View.FormViewer.History;
using TalreRen.Forms.View.ItemController;
using TalreRen.Forms.View.Item.CollectionItem;
using TalreRen.Forms.View.Settings.DisplaySettings;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.AddEdit.AutoFill;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.Issue.History;
using TalreRen.Forms.View.ItemAssign;
using TalreRen.Forms.View.ItemSubscribe;
using TalreRen.Forms.View.Picker.Issue;
using TalreRen.Forms.View.LinkField;
using TalreRen.Forms.View.LinkField.Add;
using TalreRen.Forms.View.LinkField.Add.Document;
using TalreRen.Forms.View.LinkField.ViewEdit;
using TalreRen.Forms.View.Picker.Category;
using TalreRen.Forms.View.Picker.Location;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the seed's observations and inspections through
    /// the launch pad's Quality tiles, their finders, pickers, edit page and form viewer.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class IssuesAndFormsTests : IClassFixture<CompanyServer>
    {
        /// <summary>
        /// xUnit creates this fixture once for the class and passes the same instance to every
        /// test, so every program started here signs in at the same server Url.
        /// </summary>
        private readonly CompanyServer _server;

        /// <summary>
        /// xUnit builds a new instance of the class for each test, but the server handed in is the
        /// shared fixture, not a new server.
        /// </summary>
        public IssuesAndFormsTests(CompanyServer server) => _server = server;

        /// <summary>Signs in, downloads the seed project from its row (offline mode) and opens it: the launch pad.</summary>
        private async Task<RunningProgram> LaunchPadAsync(string user = "alice.martin", string password = "Harbour-2026")
        {
            // Start is called with no data folder here. AnAddedProcessIsEditedFromItsDetailsMenu
            // passes a folder to reopen the data of a program it has already disposed.
            var program = RunningProgram.Start();
            // Most tests use the default member. The tests that check a push call this again with
            // the second member's sign-in, so that device pulls from the same server.
            await program.LaunchPadAsync(_server.Url, user, password);
            // The caller owns the program and disposes it with using. In the push tests that
            // disposal sits in a block that closes before the second program starts.
            return program;
        }

        /// <summary>
        /// Assert.Single below fails unless the seed holds exactly one observation and one
        /// inspection, so the seed must keep that count.
        /// </summary>
        [Fact]
        public async Task EachFinderListsItsSeedItem()
        {
            using var program = await LaunchPadAsync();

            // Tiles are found by their title. The same helper opens both finders from the launch
            // pad.
            await program.TapQualityTileAsync("Observations");
            // The null-conditional makes the predicate false, not an exception, while Results is
            // still null, so the wait also covers the finder's loading.
            var issues = (await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            // Assert.Single returns the one result, so its ClientId is read straight from it.
            Assert.Equal("OBS-001", Assert.Single(issues.Results).ClientId);

            // Back from the finder must reach the launch pad before the next tile is tapped. The
            // wait on the next line holds the test until it does.
            await program.TapAsync(issues.BackCommand);
            await program.ShownAsync<ProjectLaunchPadContentPage>();
            await program.TapQualityTileAsync("Inspections");
            // The condition is the same as for observations: the wait ends once the inspections
            // finder lists at least one result.
            var processes = (await program.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            // The seed inspection's client id is checked the same way as the observation's.
            Assert.Equal("INS-001", Assert.Single(processes.Results).ClientId);
        }

        /// <summary>
        /// The Inspections finder's card reads the seed inspection's title once its row has it and its location; its
        /// display settings name Status once, and with Location switched off there and Created by and Created date on,
        /// saved (and the form settings that follow kept), the card shows who made it and when, and no location.
        /// </summary>
        [Fact]
        public async Task AFindersCardShowsItsTitleAndFollowsTheSavedDisplaySettings()
        {
            // The Inspections finder is opened from the launch pad with the default member.
            using var program = await LaunchPadAsync();
            await program.TapQualityTileAsync("Inspections");
            var finder = (await program.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel;
            // Card is a local function, so each predicate call reads the labels bound to the card
            // as they are at that moment, not a snapshot.
            string[] Card() => program.Views.OfType<Label>().Where(l => l.BindingContext is BaseItemCollectionItemContentView).Select(l => l.Text).ToArray();
            // The title and the location are both awaited because the card fills in after the
            // results arrive. Without this wait the Single below could find a card that is not yet
            // complete.
            await program.ShownAsync<ProcessFinderBackdropContentPage>(_ => Card().Contains("Inspection") && Card().Contains("Lobby"));
            // There is one card because the seed has one inspection. Single throws if more or none
            // are shown.
            var card = program.Views.OfType<BaseItemCollectionItemContentView>().Single();
            // The creator and the creation date come from the card view itself, so the test
            // hard-codes neither. The next line asserts that the creator is not yet shown.
            var (createdBy, createdDate) = (card.CreatedBy, card.CreatedDate);
            Assert.DoesNotContain(createdBy, Card());

            // The display settings are opened from the finder's menu item, not from a view bound
            // to its command.
            await program.TapMenuItemAsync(finder.ShowDisplaySettingsCommand);
            // The user changes them once the preview shows: its process decides the form settings that follow the save.
            var settings = (await program.ShownAsync<EditProcessDisplaySettingsPopupPage>(p => p.ViewModel?.PreviewViewModel != null && program.Views.OfType<Label>().Any(l => l.Text == Strings.DisplaySettingsProcessDisplaySettingsLocationOptionTitle))).ViewModel;
            // The settings popup shows the Status label exactly once. Assert.Single with a
            // predicate fails on zero or on duplicates.
            Assert.Single(program.Views.OfType<Label>(), l => l.Text == "Status");
            // TickAsync with false unticks Location. The two calls below tick Created by and
            // Created date.
            await program.TickAsync(Strings.DisplaySettingsProcessDisplaySettingsLocationOptionTitle, false);
            await program.TickAsync(Strings.DisplaySettingsProcessDisplaySettingsCreatedByOptionTitle, true);
            await program.TickAsync(Strings.DisplaySettingsProcessDisplaySettingsCreatedDateOptionTitle, true);
            // Saving the process settings does not close the flow: the form display settings popup
            // shows next and must be saved too.
            await program.TapAsync(settings.SaveCommand);
            // The form settings popup is awaited until its view model exists, and then saved as it
            // is.
            await program.TapAsync((await program.ShownAsync<EditFormDisplaySettingsPopupPage>(p => p.ViewModel != null)).ViewModel.SaveCommand);

            // All four conditions must hold in one predicate: the title stays, the creator and
            // date appear, and the location is gone.
            await program.ShownAsync<ProcessFinderBackdropContentPage>(_ => Card().Contains("Inspection") && Card().Contains(createdBy) && Card().Contains(createdDate) && !Card().Contains("Lobby"));
        }

        [Fact]
        public async Task AnIssueIsAddedThroughThePickersAndTheEditPageListedAndPushed()
        {
            // The using block scopes the first program, so it is disposed before the second
            // member's program starts below it.
            using (var program = await LaunchPadAsync())
            {
                // NewObservationAsync returns the Observations finder, which is kept so its Back
                // command can be tapped once the new observation is saved.
                var finder = await program.NewObservationAsync();

                // The wait is for a view bound to the link field, which shows that the edit page
                // has built its fields before anything is typed.
                var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel))).ViewModel;
                // Type finds the entry whose binding context matches the predicate, here the
                // description's text field.
                program.Type("Crack by the door", e => e.BindingContext is IssueEditTextFieldViewModel);
                // Single throws unless the template has exactly one integer field.
                var quantity = edit.IssueFields.OfType<IssueEditIntegerFieldViewModel>().Single();
                // The text three is not a number. The next wait needs both the field's rule to
                // fail and the save command to refuse to run.
                program.Type("three", e => e.BindingContext == quantity);
                await program.ShownAsync<IssueEditContentPage>(_ => !quantity.ValueRule.IsValid && !((ICommand)edit.SaveCommand).CanExecute(null));
                // A valid quantity is typed into the same field. Save is only tapped after the
                // list field has a value as well.
                program.Type("3", e => e.BindingContext == quantity);
                // The list field's value comes from a picker, where High is picked by its text.
                await program.TapAsync(edit.IssueFields.OfType<IssueEditListFieldViewModel>().Single().ChangeValueCommand);
                await program.PickAsync("High");
                await program.TapAsync(edit.SaveCommand);
                // The count of two is the seed observation plus the new one. Saving returns to the
                // finder, which is awaited here.
                await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2);

                // Back leaves the finder for the launch pad. The launch pad's view model gives the
                // project whose synchronisation runs next.
                await program.TapAsync(finder.BackCommand);
                // No view of the launch pad is bound to its project's synchronisation.
                await (await program.ShownAsync<ProjectLaunchPadContentPage>()).ViewModel.ProjectViewModel.SynchronizeProjectCommand.Execute();
                // The row's open command becoming runnable is the sign awaited here. The 60 passed
                // last lengthens this one wait.
                await program.ShownAsync<ProjectListContentPage>(_ => program.Views.Select(v => v.BindingContext).OfType<ProjectViewModel>().FirstOrDefault() is { } row && ((ICommand)row.OpenProjectCommand).CanExecute(null), 60);
            }

            // Another member's device gets it from the server, numbered.
            using var other = await LaunchPadAsync("bruno.silva", "Quay-Side-7");
            // The second member opens the same finder and must see the pushed observation among
            // the results.
            await other.TapQualityTileAsync("Observations");
            // Two results means the seed observation and the one pushed by the first program.
            var pulled = (await other.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2)).ViewModel;
            // Only the presence of the id is checked, not which row holds it.
            Assert.Contains("OBS-002", pulled.Results.Select(r => r.ClientId));
        }

        /// <summary>
        /// Two inspections are added one after the other, each shown in its own detail (its reference and forms) that
        /// Back leaves for the finder listing it, and pushed by the list row's synchronisation; another member's
        /// device pulls them numbered.
        /// </summary>
        [Fact]
        public async Task TwoProcessesAreAddedWithTheirReferencesListedAndPushed()
        {
            // The using block ends the first program before the second member's program starts.
            using (var program = await LaunchPadAsync())
            {
                // Each round leaves back to the launch pad, through Back on the detail and then
                // the finder, which is the state the next round starts from.
                foreach (var reference in new[] { "REF-A", "REF-B" })
                {
                    // AddInspectionAsync gives the new inspection its reference, and the
                    // inspection then opens on its form.
                    await program.AddInspectionAsync(reference);
                    // The new inspection opens on its form; closed, the form leaves its detail.
                    await program.TapAsync((await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel.CloseFormViewerCommand);
                    // The predicate matches the reference of this round and needs the form list
                    // loaded, so the second round cannot match the first round's detail.
                    var detail = (await program.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel?.ExternalReference == reference && p.ViewModel.Forms?.Count > 0)).ViewModel;
                    // Back from the detail goes to the finder, and Back from there to the launch
                    // pad.
                    await program.TapAsync(detail.BackCommand);
                    var finder = (await program.ShownAsync<ProcessFinderBackdropContentPage>()).ViewModel;
                    await program.TapAsync(finder.BackCommand);
                }

                // Back from the launch pad leads to the project list, where the row's
                // synchronisation command is.
                await program.TapAsync((await program.ShownAsync<ProjectLaunchPadContentPage>()).ViewModel.BackCommand);
                // The row's synchronise command pushes both added inspections.
                await program.TapRowAsync(r => r.SynchronizeProjectCommand);
                // The row's open command is awaited after the synchronisation, so the program is
                // only disposed once that step is done.
                await program.RowAsync(r => r.OpenProjectCommand);
            }

            // Another member's device gets them from the server, numbered.
            using var other = await LaunchPadAsync("bruno.silva", "Quay-Side-7");
            // The second member opens the inspections finder after downloading the project.
            await other.TapQualityTileAsync("Inspections");
            // Three results: the seed inspection and the two pushed.
            var pulled = (await other.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 3)).ViewModel;
            // Only INS-003 is checked. Its presence shows the server gave the second added
            // inspection the third number.
            Assert.Contains("INS-003", pulled.Results.Select(r => r.ClientId));
        }

        /// <summary>An inspection added (not yet on the server) is edited from its detail's menu: its new reference is saved.</summary>
        [Fact]
        public async Task AnAddedProcessIsEditedFromItsDetailsMenu()
        {
            // The data folder is declared outside the using block, so the program started at the
            // reopen works on the same stored data.
            string dataFolder;
            using (var program = await LaunchPadAsync())
            {
                dataFolder = program.DataFolder;
                // The inspection is added without synchronising and then the program is disposed,
                // so the inspection exists only in the local data.
                await program.AddInspectionAsync("REF-C");
            }

            // Passing the folder reopens the stored data instead of downloading the project again.
            using var again = RunningProgram.Start(dataFolder);
            // The project is opened from its row in the list, without synchronising.
            await again.TapRowAsync(r => r.OpenProjectCommand);
            await again.TapQualityTileAsync("Inspections");
            // Two results show that the inspection added before the restart was kept locally.
            var finder = (await again.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2)).ViewModel;
            // The predicate picks the row that is not the seed, which is the one added.
            await again.TapGestureAsync(finder.SelectProcessCommand, r => ((ProcessSummaryViewModel)r).ClientId != "INS-001");
            // The new inspection opens on its form; closed, the form leaves its detail.
            await again.TapAsync((await again.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel.CloseFormViewerCommand);
            // The detail is matched by the reference given when it was added.
            var detail = (await again.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel?.ExternalReference == "REF-C")).ViewModel;

            // The edit command is reached through the detail's menu.
            await again.TapMenuItemAsync(detail.EditProcessCommand);
            var edit = (await again.ShownAsync<EditProcessPopupPage>(p => p.ViewModel != null)).ViewModel;
            // The entry is picked by IsEnabled, not by its binding context.
            again.Type("REF-D", e => e.IsEnabled);
            // The save is held back until the view model holds the typed reference, so it does not
            // save the old value.
            await again.ShownAsync<EditProcessPopupPage>(_ => edit.ExternalReference == "REF-D");
            // The popup's save command stores the new reference.
            await again.TapAsync(edit.SaveCommand);

            // The detail view model taken before the edit is the one checked, so the edit must
            // update that same instance.
            await again.ShownAsync<ProcessDetailContentPage>(_ => detail.ExternalReference == "REF-D");
        }

        /// <summary>A photo of a new observation, marked up with a stroke across its middle, is saved at its size with the stroke.</summary>
        [Fact]
        public async Task AMarkedUpPhotoIsSavedAtItsSizeWithTheStroke()
        {
            // The launch pad is opened with the default member before the photo is taken.
            using var program = await LaunchPadAsync();
            // InAppCameraPhotoAsync leaves the program on the new observation's edit page, with a
            // photo in the field it returns.
            var photo = await InAppCameraPhotoAsync(program);
            // The photo as taken is decoded so its size can be compared with the saved one. The
            // using disposes the bitmap.
            using var taken = SKBitmap.Decode(await photo.AsyncImageLoader());
            // The loader delegate is kept because saving the markup gives the field a new one.
            // Waiting for the reference to change shows the save arrived.
            var loader = photo.AsyncImageLoader;

            // The markup command opens the image editor on the field's photo.
            await program.TapAsync(photo.MarkupImageCommand);
            // A user draws once the editor shows the colour it takes on opening (the last used; before it, a stroke has none).
            var editor = await program.ShownAsync<SkiaImageEditorServiceContentPage>(p => p.ViewModel?.Title != null && !p.ViewModel.SelectedColor.IsEmpty);
            // The canvas is found by its x:Name in the editor page.
            var canvas = editor.FindByName<SkiaSharpView>("SkiaSharpView");
            // CanvasSize is in the canvas's pixels, which is the space the stroke is drawn in.
            var (width, height) = (canvas.CanvasSize.Width, canvas.CanvasSize.Height);
            // The points are at x = width times i over 10 for i from 1 to 9, all at half the
            // height. For a canvas 1000 by 600 the points run from (100, 300) to (900, 300), and i
            // = 5 gives the centre (500, 300).
            await RunningProgram.DrawAsync(canvas, Enumerable.Range(1, 9).Select(i => new SKPoint(width * i / 10, height / 2)).ToArray());
            // Saving the editor returns to the edit page.
            await program.TapAsync(editor.ViewModel.SaveCommand);

            await program.ShownAsync<IssueEditContentPage>(_ => photo.AsyncImageLoader != loader);
            // The photo saved after the markup is decoded through the field's new loader.
            using var saved = SKBitmap.Decode(await photo.AsyncImageLoader());
            // The size of the saved image must match the size of the photo as taken.
            Assert.Equal((taken.Width, taken.Height), (saved.Width, saved.Height));
            // The centre pixel of the saved image is read because the stroke crosses the middle of
            // the canvas.
            var middle = saved.GetPixel(saved.Width / 2, saved.Height / 2);
            // The pixel must be mostly red: red above 200 and both green and blue below 80. The
            // message prints the colour found.
            Assert.True(middle.Red > 200 && middle.Green < 80 && middle.Blue < 80, $"the middle is {middle}");
        }

        /// <summary>Turns the in-app camera on in the settings and takes a photo into a new observation's photo field: the field.</summary>
        private async Task<IssueEditImageFieldViewModel> InAppCameraPhotoAsync(RunningProgram program)
        {
            // The setting needs the server Url, so the helper works both from the launch pad and
            // after a separate download.
            await program.UseInAppCameraAsync(_server.Url);
            // NewObservationAsync opens the new observation's edit page.
            await program.NewObservationAsync();
            // The wait requires the image field in the view model's fields, then Single takes the
            // one image field of the template.
            var photo = (await program.ShownAsync<IssueEditContentPage>(p => p.ViewModel?.IssueFields?.OfType<IssueEditImageFieldViewModel>().Any() == true)).ViewModel.IssueFields.OfType<IssueEditImageFieldViewModel>().Single();

            // The field's command opens the in-app camera page. That page's own TakePhotoCommand
            // takes the picture.
            await program.TapAsync(photo.TakePhotoCommand);
            await program.TapAsync((await program.ShownAsync<CameraServiceContentPage>(p => p.ViewModel != null)).ViewModel.TakePhotoCommand);

            // A non-null loader means the field holds the photo, which is the state the callers
            // start from.
            await program.ShownAsync<IssueEditContentPage>(_ => photo.AsyncImageLoader != null);
            return photo;
        }

        /// <summary>
        /// With the geolocation capture preview on, a photo taken with the in-app camera carries the position the
        /// device gives: the observation saved with it keeps it in its photo field's history.
        /// </summary>
        [Fact]
        public async Task APhotoCarriesTheDevicesPosition()
        {
            // The variable holds a latitude and a longitude separated by a comma. These are the
            // values the assertions below expect in the stored history.
            Environment.SetEnvironmentVariable(Xamarin.Essentials.Geolocation.PositionVariable, "51.5072,-0.1276");
            // The finally clears the variable even when an assertion fails, so no later test sees
            // this position.
            try
            {
                using var program = RunningProgram.Start();
                // DownloadAsync is used in place of LaunchPadAsync because the feature preview has
                // to be switched before the project opens.
                await program.DownloadAsync(_server.Url);
                // The geolocation capture preview is switched on by its localised name.
                await program.SwitchFeaturePreviewAsync(Strings.FeaturePreviewGeolocationCaptureOverrideStrategyFeaturePreviewName, true);
                // The project is opened from its row only after the preview has been switched on.
                await program.TapRowAsync(r => r.OpenProjectCommand);
                await InAppCameraPhotoAsync(program);
                // After the photo the edit page is still shown, and its view model is taken from
                // it.
                var edit = (await program.ShownAsync<IssueEditContentPage>()).ViewModel;
                program.Type("Crack by the door", e => e.BindingContext is IssueEditTextFieldViewModel);
                // Saving adds the observation, and the photo's position is saved with it.
                await program.TapAsync(edit.SaveCommand);
                // Two results means the seed observation and the one just saved.
                await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2);

                // Each .realm file under the data folder is opened and all its field histories are
                // read, so the test finds the history wherever it is stored.
                var histories = Directory.GetFiles(program.DataFolder, "*.realm", SearchOption.AllDirectories)
                    .SelectMany(path => Realms.Realm.GetInstance(new Realms.RealmConfiguration(path)).All<RealmIssueFieldHistory>().ToList());
                // Single takes the one history that carries an image resource. Its Meta is parsed
                // as JSON.
                var meta = JObject.Parse(histories.Single(h => h.FieldHistoryImageResourceId != null).Meta);
                // Status must read success, and the latitude and longitude must equal the values
                // put in the variable.
                Assert.Equal("success", (string)meta.SelectToken("geolocation.status"));
                Assert.Equal(51.5072, (double)meta.SelectToken("geolocation.value.latitude"));
                Assert.Equal(-0.1276, (double)meta.SelectToken("geolocation.value.longitude"));
            }
            finally
            {
                Environment.SetEnvironmentVariable(Xamarin.Essentials.Geolocation.PositionVariable, null);
            }
        }

        /// <summary>
        /// The issue's auto-fill uses the seed observation as its source.
        /// </summary>
        [Fact]
        public async Task AnIssueIsAutoFilledFromTheSeedIssue()
        {
            using var program = await LaunchPadAsync();
            await program.NewObservationAsync();
            // The wait on the link field shows that the edit page has built its fields before
            // auto-fill starts.
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel))).ViewModel;

            // The auto-fill command opens the issue picker, and SelectValueCommand picks a row
            // once results are shown.
            await program.TapAsync(edit.AutoFillCommand);
            await program.TapGestureAsync((await program.ShownAsync<IssuePickerBackdropContentPage>(p => p.ViewModel?.Results?.Count > 0)).ViewModel.SelectValueCommand);
            // A user saves once the fields show: the seed issue has a description, its Cleaned box ticked and no pass/fail/N-A value.
            var autoFill = (await program.ShownAsync<IssueAutoFillEditorContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.Text == "Crack in the lobby wall")
                                                                                           && program.Views.OfType<CheckboxView>().Any(c => c.BindingContext is IssueAutoFillCheckboxFieldViewModel && c.IsChecked))).ViewModel;
            // The auto-fill editor's save copies its values into the edit page.
            await program.TapAsync(autoFill.SaveCommand);

            // The check uses the edit page's own field view models, not the auto-fill ones, so it
            // shows that the values arrived on the edit page.
            await program.ShownAsync<IssueEditContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.BindingContext is IssueEditTextFieldViewModel && e.Text == "Crack in the lobby wall")
                                                                && program.Views.OfType<CheckboxView>().Any(c => c.BindingContext is IssueEditCheckboxFieldViewModel && c.IsChecked));
        }

        /// <summary>
        /// The filter is added in the observations finder's back layer.
        /// </summary>
        [Fact]
        public async Task AFindersFilterIsAddedSetAndApplied()
        {
            using var program = await LaunchPadAsync();
            // ObservationFiltersAsync returns the finder page, and its view model gives the
            // unified search's add command.
            var finder = await program.ObservationFiltersAsync();
            // The add command offers the filter criteria in a picker, where the template title is
            // picked.
            await program.TapAsync(finder.ViewModel.UnifiedSearchViewModel.AddFilterCommand);
            await program.PickAsync(Strings.UnifiedSearchIssueIssueTemplateTitleCriteriaTitle);

            // Snags only, typed and taken with the keyboard's Done key: the seed's observation drops out.
            await program.ShownAsync<IssueFinderBackdropContentPage>(_ => program.Views.Any(v => v is Entry && v.BindingContext is FreeTextMultiValueFilterViewModel));
            // The entry is found by the view model of its free-text filter.
            program.Type("Snag", e => e.BindingContext is FreeTextMultiValueFilterViewModel);
            ((ViewRenderer<Entry, EditText>)Platform.GetRenderer(program.Views.OfType<Entry>().Single(e => e.BindingContext is FreeTextMultiValueFilterViewModel))).Control.OnEditorAction(ImeAction.Done);
            // BoundCommandAsync finds the command bound by this name in the views, and tapping it
            // closes the back layer so the filter applies.
            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.DismissBackLayerCommand)));

            // No results means the seed observation no longer matches the filter.
            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 0);
        }

        /// <summary>Opens the seed observation from the Observations finder: its detail.</summary>
        private static async Task<IssueDetailViewModel> SeedIssueAsync(RunningProgram program)
        {
            // The helper opens the Observations tile from the launch pad.
            await program.TapQualityTileAsync("Observations");
            // The gesture picks a row from the finder once it lists at least one result.
            await program.TapGestureAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel.SelectIssueCommand);
            // The detail's view model is returned once it exists.
            return (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;
        }

        /// <summary>Adds an observation described "Loose tile" from the Observations finder: the finder, once saved.</summary>
        private static async Task<IssueFinderViewModel> AddLooseTileAsync(RunningProgram program)
        {
            // The caller gets the finder, but the helper does not wait for the save to show in it.
            // Each caller waits for its own count.
            var finder = await program.NewObservationAsync();
            // The wait is for an input view bound to the text field, so the edit page can take the
            // text.
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            // The text is typed into the description's text field.
            program.Type("Loose tile", e => e.BindingContext is IssueEditTextFieldViewModel);
            // Saving the edit page adds the observation.
            await program.TapAsync(edit.SaveCommand);
            return finder;
        }

        /// <summary>Assigns the item of the assignee history shown to Site team, by team, and saves it.</summary>
        private static async Task AssignSiteTeamAsync(RunningProgram program, ItemAssigneeHistoryViewModel history)
        {
            // The helper takes the history already shown, so the caller must have opened it and
            // waited for its change command to run.
            await program.TapAsync(history.ChangeItemAssigneeCommand);
            var change = (await program.ShownAsync<ChangeItemAssigneePopupPage>(p => p.ViewModel != null)).ViewModel;
            // The team is chosen in two steps: the mode By team, and then the team itself.
            await program.TapAsync(change.PickAssignedTeamCommand);
            await program.PickAsync("By team");
            await program.PickAsync("Site team");
            // Save is only tapped once the change popup holds Site team, so the pick has reached
            // the view model first.
            await program.TapAsync((await program.ShownAsync<ChangeItemAssigneePopupPage>(_ => change.AssignedTeam == "Site team")).ViewModel.SaveCommand);
        }

        [Fact]
        public async Task AnIssuesDetailShowsItsFields()
        {
            // The detail is checked with the default member.
            using var program = await LaunchPadAsync();
            await SeedIssueAsync(program);

            // The seed's description must be among the detail's labels.
            await program.ShownAsync<IssueDetailContentPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Crack in the lobby wall"));
        }

        [Fact]
        public async Task ASubscriberIsAddedAndSaved()
        {
            // The subscriber is added with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);

            // The subscriber list opens from the detail's menu.
            await program.TapMenuItemAsync(detail.ShowSubscribeIssueCommand);
            var subscribers = (await program.ShownAsync<ItemSubscriberListPopupPage>(p => p.ViewModel != null)).ViewModel;
            // Adding a subscriber takes two picks: the mode Select by user, and then the user.
            await program.TapAsync(subscribers.AddUserCommand);
            await program.PickAsync("Select by user");
            await program.PickAsync("Bruno Silva");
            // Save is only tapped once the picked user shows in the list.
            await program.ShownAsync<ItemSubscriberListPopupPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Bruno Silva"));
            await program.TapAsync(subscribers.SaveCommand);

            // The list closes once the new subscriber is stored.
            await program.ShownAsync<IssueDetailContentPage>();
        }

        [Fact]
        public async Task AnIssuesStatusChanges()
        {
            // The seed observation's status is changed with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);


            // CloseIssueAsync runs the status change on the detail handed in.
            await program.CloseIssueAsync(detail);
        }

        [Fact]
        public async Task AnAssigneeTeamIsPickedAndSaved()
        {
            // The assignee is changed with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);

            // The assignee history opens from the detail's menu.
            await program.TapMenuItemAsync(detail.ShowAssigneeHistoryCommand);
            // Its button shows once the change can run.
            var history = (await program.ShownAsync<ItemAssigneeHistoryPopupPage>(p => p.ViewModel != null && ((ICommand)p.ViewModel.ChangeItemAssigneeCommand).CanExecute(null))).ViewModel;
            // AssignSiteTeamAsync runs the change on the history awaited above.
            await AssignSiteTeamAsync(program, history);

            // One entry in the history shows that the first assignment was recorded, and its label
            // names the team.
            await program.ShownAsync<ItemAssigneeHistoryPopupPage>(_ => history.AssigneeHistories.Count == 1 && program.Views.OfType<Label>().Any(l => l.Text == "Site team"));
        }

        [Fact]
        public async Task TheAssignedTilesOpenTheFinderWithTheirPresetFilters()
        {
            // The tiles are checked with the default member.
            using var program = await LaunchPadAsync();
            // An observation added here is assigned to the user's team, and then to the user herself; the seed's stays
            // unassigned.
            var finder = await AddLooseTileAsync(program);
            // Two results means the seed observation and the added one.
            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2);
            // The predicate picks the row that is not the seed.
            await program.TapGestureAsync(finder.SelectIssueCommand, r => ((IssueSummaryViewModel)r).ClientId != "OBS-001");
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;
            await program.TapMenuItemAsync(detail.ShowAssigneeHistoryCommand);
            // The history is awaited until its change command can run, so the tap that follows is
            // not ignored.
            var history = (await program.ShownAsync<ItemAssigneeHistoryPopupPage>(p => p.ViewModel != null && ((ICommand)p.ViewModel.ChangeItemAssigneeCommand).CanExecute(null))).ViewModel;
            await program.TapAsync(history.ChangeItemAssigneeCommand);
            // The popup is awaited until it already shows Site team as the team, so only the user
            // is picked.
            var change = (await program.ShownAsync<ChangeItemAssigneePopupPage>(p => p.ViewModel?.AssignedTeam == "Site team")).ViewModel;
            await program.TapAsync(change.PickAssignedUserCommand);
            await program.PickAsync("Alice Martin");
            // Save waits until exactly one user is assigned.
            await program.TapAsync((await program.ShownAsync<ChangeItemAssigneePopupPage>(_ => change.AssignedUsers.Count == 1)).ViewModel.SaveCommand);
            // A second history entry records the user, after the team entry.
            await program.ShownAsync<ItemAssigneeHistoryPopupPage>(_ => history.AssigneeHistories.Count == 2);
            // Three Backs lead from the history, through the detail and the finder, to the launch
            // pad, where the tiles are read.
            await program.TapAsync(history.BackCommand);
            await program.TapAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.BackCommand);
            await program.TapAsync((await program.ShownAsync<IssueFinderBackdropContentPage>()).ViewModel.BackCommand);

            // Tile is read anew on each call, so the predicates see tiles that appear after the
            // launch pad first shows.
            BaseFeatureItemViewModel Tile(string title) => program.Views.Select(v => v.BindingContext).OfType<BaseFeatureItemViewModel>().FirstOrDefault(f => f.Title == title);
            // Each pair is a tile title and the filter label that its finder must show. The team
            // tile's title is built from the team name.
            foreach (var (tile, criteria) in new[] { (Strings.ProjectLaunchPadFeatureAssignedToMeTitle, Strings.UnifiedSearchIssueAssignedToMeCriteriaTitle), (string.Format(Strings.ProjectLaunchPadFeatureAssignedToMyTeamTitle, "Site team"), Strings.UnifiedSearchIssueAssignedToMyTeamCriteriaTitle) })
            {
                // The tile is awaited by its title before its command is tapped.
                await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Tile(tile) != null);
                await program.TapAsync(Tile(tile).FeatureCommand);
                // The list pattern needs exactly one result, which must not be the seed
                // observation, left unassigned.
                var assigned = await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel?.Results is [{ ClientId: not "OBS-001" }]);
                // The back layer opens through the command bound by that name, and the preset
                // filter is read there.
                await program.TapAsync(await program.BoundCommandAsync(nameof(assigned.ShowBackLayerCommand)));
                // The preset filter's criteria label is awaited on the finder's back layer.
                await program.ShownAsync<IssueFinderBackdropContentPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == criteria));
                // Back from the finder returns to the launch pad for the next tile.
                await program.TapAsync(assigned.ViewModel.BackCommand);
            }
        }

        /// <summary>
        /// With an observation and the seed inspection's form assigned to Site team, its tile opens a picker that stays
        /// under the finder of the subcategory picked: back on it, it no longer counts the observation closed there, it
        /// opens the other subcategory's finder, and once it is left the tile opens again.
        /// </summary>
        [Fact]
        public async Task AnAssignedTilesPickerStaysUnderItsFindersAndTheTileOpensAgain()
        {
            // The tile is checked with the default member.
            using var program = await LaunchPadAsync();
            // A new observation is assigned to Site team; the seed inspection's form is assigned to it from its menu.
            var observations = await AddLooseTileAsync(program);
            // The finder is left through Back once it lists the seed and the added observation.
            await program.TapAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(_ => observations.Results?.Count == 2)).ViewModel.BackCommand);
            // The seed inspection's form opens from its detail, and it is assigned from the
            // viewer's menu.
            await program.TapGestureAsync((await program.SeedInspectionAsync()).ShowFormCommand);
            var viewer = (await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel;
            await program.TapMenuItemAsync(viewer.ShowAssignFormCommand);
            // The history is awaited until its change command can run.
            var history = (await program.ShownAsync<ItemAssigneeHistoryPopupPage>(p => p.ViewModel != null && ((ICommand)p.ViewModel.ChangeItemAssigneeCommand).CanExecute(null))).ViewModel;
            // AssignSiteTeamAsync assigns the form to the team.
            await AssignSiteTeamAsync(program, history);
            // One entry means the assignment was recorded. Back then leaves the history.
            await program.TapAsync((await program.ShownAsync<ItemAssigneeHistoryPopupPage>(_ => history.AssigneeHistories.Count == 1)).ViewModel.BackCommand);
            // Closing the viewer, then Back twice, returns to the launch pad.
            await program.TapAsync((await program.ShownAsync<FormViewerContentPage>()).ViewModel.CloseFormViewerCommand);
            await program.TapAsync((await program.ShownAsync<ProcessDetailContentPage>()).ViewModel.BackCommand);
            await program.TapAsync((await program.ShownAsync<ProcessFinderBackdropContentPage>()).ViewModel.BackCommand);

            BaseFeatureItemViewModel Tile() => program.Views.Select(v => v.BindingContext).OfType<BaseFeatureItemViewModel>().FirstOrDefault(f => f.Title == string.Format(Strings.ProjectLaunchPadFeatureAssignedToMyTeamTitle, "Site team"));
            // The team tile is awaited until it counts two items: the observation and the form.
            await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Tile()?.Count == 2);
            // With two subcategories, the tile's command opens the subcategory picker.
            await program.TapAsync(Tile().FeatureCommand);
            // Observations is picked under Quality.
            await program.PickSubcategoryAsync("Quality", "Observations");
            // The Observations finder shows the one observation assigned.
            await program.TapGestureAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel?.Results?.Count == 1)).ViewModel.SelectIssueCommand);
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;
            // CloseIssueAsync closes the observation from its detail.
            await program.CloseIssueAsync(detail);
            // Back, first from the detail and then from the finder, must land on the picker again,
            // not on the launch pad.
            await program.TapAsync(detail.BackCommand);
            await program.TapAsync((await program.ShownAsync<IssueFinderBackdropContentPage>()).ViewModel.BackCommand);
            // The counts of all subitems add up to one: the closed observation no longer counts,
            // and only the form remains.
            await program.ShownAsync<SubcategoryPickerContentPage>(p => p.ViewModel.Items.SelectMany(i => i.SubItems).Sum(s => s.Count) == 1);
            // The other subcategory, Inspections, is picked under Quality.
            await program.PickSubcategoryAsync("Quality", "Inspections");
            // Its finder lists the one assigned inspection, and Back returns to the picker.
            await program.TapAsync((await program.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel?.Results?.Count == 1)).ViewModel.BackCommand);
            // Cancel leaves the picker for the launch pad.
            await program.TapAsync((await program.ShownAsync<SubcategoryPickerContentPage>()).ViewModel.CancelCommand);

            // The tile is awaited again before its command is tapped.
            await program.ShownAsync<ProjectLaunchPadContentPage>(_ => Tile() != null);
            // Its one subcategory left, the tile opens that finder.
            await program.TapAsync(Tile().FeatureCommand);
            // Any inspections finder page is enough for this wait. No result count is checked.
            await program.ShownAsync<ProcessFinderBackdropContentPage>();
        }

        [Fact]
        public async Task AnIssuesHistoryOpensAndCloses()
        {
            // The history is opened with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);

            // The aggregated history opens from the detail's menu.
            await program.TapMenuItemAsync(detail.ShowHistoryCommand);
            var history = (await program.ShownAsync<IssueAggregatedHistoryContentPage>(p => p.ViewModel != null)).ViewModel;
            // Back from the history must return to the detail.
            await program.TapAsync(history.BackCommand);

            await program.ShownAsync<IssueDetailContentPage>();
        }

        [Fact]
        public async Task AnIssuesChronologicalHistoryListsEachFieldChange()
        {
            // The edit is made with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);
            // The edit page opens from the detail's menu.
            await program.TapMenuItemAsync(detail.EditIssueCommand);
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            program.Type("Crack widened", e => e.BindingContext is IssueEditTextFieldViewModel);
            // Both the description and the quantity change, so the history must list two field
            // changes.
            program.Type("4", e => e.BindingContext is IssueEditIntegerFieldViewModel);
            await program.TapAsync(edit.SaveCommand);

            await program.TapMenuItemAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.ShowHistoryCommand);
            // The history opens on another tab, and TapTabAsync switches to the chronological one.
            await program.TapTabAsync<IssueChronologicalHistoryContentPage>();
            // Shown reads all label texts each time it is called.
            string[] Shown() => program.Views.OfType<Label>().Select(l => l.Text).ToArray();
            // Shown runs once per evaluation of the predicate, and All then checks every expected
            // text against that one array.
            await program.ShownAsync<IssueChronologicalHistoryContentPage>(_ => new[] { "Fields changed", "Description", "Crack widened", "Quantity", "4" }.All(Shown().Contains));
        }

        [Fact]
        public async Task AnIssuesHistoryFollowsItsEditsAndItsSwitchesReorderAndFilterIt()
        {
            // The history is checked with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);
            // The detail's history card, shown before the edit.
            await program.SwipeToAsync(2);
            // The detail's own history view model is the one that must follow the edit, without
            // being opened again.
            var history = detail.IssueChronologicalHistoryViewModel;
            string[] Shown() => program.Views.OfType<Label>().Select(l => l.Text).ToArray();
            // Two items are there before the edit, and the seed's description is shown.
            await program.ShownAsync<IssueDetailContentPage>(_ => history.ChronologicalItems.Count == 2 && Shown().Contains("Crack in the lobby wall"));

            // The edit page opens from the detail's menu.
            await program.TapMenuItemAsync(detail.EditIssueCommand);
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            program.Type("Crack widened", e => e.BindingContext is IssueEditTextFieldViewModel);
            program.Type("4", e => e.BindingContext is IssueEditIntegerFieldViewModel);
            // Saving returns to the detail.
            await program.TapAsync(edit.SaveCommand);

            // A third item appears with both new values, so the card updated in place after the
            // save.
            await program.ShownAsync<IssueDetailContentPage>(_ => history.ChronologicalItems.Count == 3 && Shown().Contains("Crack widened") && Shown().Contains("4"));
            // The order switch is tapped, and the next wait checks that the first item has
            // changed.
            await program.TapAsync(history.SetSnapshotOrderCommand);
            // After the order switch, the first item must be a field-change entry with two
            // changes, one for each field edited.
            await program.ShownAsync<IssueDetailContentPage>(_ => history.ChronologicalItems.FirstOrDefault() is IFieldChangesChronologicalItemHistoryViewModel { FieldChanges: var changes } && changes.Count() == 2);
            // The mode switch keeps only status changes: one item, a status change, with the
            // edited text gone.
            await program.TapAsync(history.SetSnapshotModeCommand);
            await program.ShownAsync<IssueDetailContentPage>(_ => history.ChronologicalItems.Count == 1 && history.ChronologicalItems[0] is IStatusChangeChronologicalItemHistoryViewModel && !Shown().Contains("Crack widened"));
        }

        /// <summary>
        /// The seed observation's history, opened, then opened again after an edit, and an added observation's, each list
        /// their issue's current history, and their mode and order switches work each time.
        /// </summary>
        [Fact]
        public async Task AnIssuesHistoryOpenedAgainOrForAnotherIssueIsItsOwnAndCurrent()
        {
            using var program = await LaunchPadAsync();
            async Task HistoryShowsAsync(string text)
            {
                // The inner helper opens the history of whichever detail is shown, so it works for
                // each issue in turn.
                await program.TapMenuItemAsync((await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel.ShowHistoryCommand);
                // TapTabAsync switches to the chronological tab.
                await program.TapTabAsync<IssueChronologicalHistoryContentPage>();
                // The history page's view model is taken once that page exists.
                var history = (await program.ShownAsync<IssueChronologicalHistoryContentPage>(p => p.ViewModel != null)).ViewModel;
                // Shows checks the labels at each call for the text given.
                bool Shows() => program.Views.OfType<Label>().Any(l => l.Text == text);
                // The text is awaited before the switches are tapped.
                await program.ShownAsync<IssueChronologicalHistoryContentPage>(_ => Shows());
                // Two taps must lead to only status changes and then back to all, so the history
                // must open in All. The text shows only in that mode.
                foreach (var mode in new[] { SnapshotMode.OnlyStatusChange, SnapshotMode.All })
                {
                    // Each tap of the mode command moves to the next mode in the list.
                    await program.TapAsync(history.SetSnapshotModeCommand);
                    // Each wait needs both the new mode and whether the text shows to match it.
                    await program.ShownAsync<IssueChronologicalHistoryContentPage>(_ => history.SnapshotMode == mode && Shows() == (mode == SnapshotMode.All));
                }

                // The order is only checked to differ after the tap, without assuming either
                // value.
                var order = history.SnapshotOrder;
                await program.TapAsync(history.SetSnapshotOrderCommand);
                await program.ShownAsync<IssueChronologicalHistoryContentPage>(_ => history.SnapshotOrder != order);
                // Back returns to the detail, which is the state the next call starts from.
                await program.TapAsync(history.BackCommand);
            }

            // The added observation gives the test a second issue whose history must differ from
            // the seed's.
            var finder = await AddLooseTileAsync(program);
            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2);
            // The predicate picks the seed row.
            await program.TapGestureAsync(finder.SelectIssueCommand, r => ((IssueSummaryViewModel)r).ClientId == "OBS-001");
            // The seed's history must show its description.
            await HistoryShowsAsync("Crack in the lobby wall");

            // The edit page opens from the detail's menu.
            await program.TapMenuItemAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.EditIssueCommand);
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            // The new description is typed and saved before the history is opened again.
            program.Type("Crack widened", e => e.BindingContext is IssueEditTextFieldViewModel);
            await program.TapAsync(edit.SaveCommand);
            // The history opened after the edit must show the new text.
            await HistoryShowsAsync("Crack widened");

            // Back to the finder, then the row that is not the seed, which is the added
            // observation.
            await program.TapAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.BackCommand);
            await program.TapGestureAsync((await program.ShownAsync<IssueFinderBackdropContentPage>()).ViewModel.SelectIssueCommand, r => ((IssueSummaryViewModel)r).ClientId != "OBS-001");
            // The added observation's history shows its own description.
            await HistoryShowsAsync("Loose tile");
        }

        [Fact]
        public async Task AnIssueIsEditedFromItsDetailsMenuAndItsLinksOpenFromIt()
        {
            // The edit is made with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);

            // The edit page opens from the detail's menu.
            await program.TapMenuItemAsync(detail.EditIssueCommand);
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            program.Type("Crack widened", e => e.BindingContext is IssueEditTextFieldViewModel);
            // Saving the new description returns to the detail.
            await program.TapAsync(edit.SaveCommand);

            // The links and references page opens from the detail's menu, and its Back returns
            // there.
            await program.TapMenuItemAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.ShowLinksAndReferencesCommand);
            await program.TapAsync((await program.ShownAsync<LinkFieldListContentPage>(p => p.ViewModel != null)).ViewModel.BackCommand);

            // The edit is saved: the history shows it.
            await program.TapMenuItemAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.ShowHistoryCommand);
            // The label Edited in the aggregated history shows the saved edit.
            await program.ShownAsync<IssueAggregatedHistoryContentPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Edited"));
        }

        /// <summary>
        /// The seed observation's links field, edited, links existing items: Inspections picked in the category picker (its
        /// Quality row opened), the seed inspection selected and done: the field counts one inspection.
        /// </summary>
        [Fact]
        public async Task AnIssueLinksAnExistingProcessOfTheSubcategoryPicked()
        {
            // The link is added with the default member.
            using var program = await LaunchPadAsync();
            var detail = await SeedIssueAsync(program);
            // The edit page opens from the detail's menu.
            await program.TapMenuItemAsync(detail.EditIssueCommand);
            // The edit page is awaited until its fields include a link field.
            var edit = (await program.ShownAsync<IssueEditContentPage>(p => p.ViewModel?.IssueFields.OfType<IssueEditLinkFieldViewModel>().Any() == true)).ViewModel;
            // The link field's page opens from the field's edit command.
            await program.TapAsync(edit.IssueFields.OfType<IssueEditLinkFieldViewModel>().Single().EditCommand);
            var field = (await program.ShownAsync<ViewEditAllTypeLinkContentPage>(p => p.ViewModel != null)).ViewModel;

            // Link existing items opens the category picker.
            await program.TapAsync(field.LinkExistingItemsCommand);
            await program.PickSubcategoryAsync("Quality", "Inspections");
            // The linking finder is awaited until it lists at least one process.
            var linking = (await program.ShownAsync<LinkExistingProcessBackdropContentPage>(p => p.ViewModel?.Processes?.Count > 0)).ViewModel;
            // The gesture toggles the selection of a listed process.
            await program.TapGestureAsync(linking.ToggleItemSelectionCommand);
            // Done saves the selection, and the field's page closes.
            await program.TapAsync(linking.DoneCommand);

            // The link closes the field's page; opened again, it counts the inspection linked.
            await program.ShownAsync<IssueEditContentPage>();
            // The field's page is opened again from the edit page.
            await program.TapAsync(edit.IssueFields.OfType<IssueEditLinkFieldViewModel>().Single().EditCommand);
            // The page must have a new view model, and a type named Inspections, searched among
            // both the types and their subtypes, must count one.
            await program.ShownAsync<ViewEditAllTypeLinkContentPage>(p => p.ViewModel != field && p.ViewModel?.ItemLinkTypes.SelectMany(t => t.SubTypes.Prepend(t)).Any(t => t.Title == "Inspections" && t.Count == 1) == true);
        }

        /// <summary>
        /// The specifications, linked to the seed form's links field from the document repository, open in the preview
        /// from the field's documents.
        /// </summary>
        [Fact]
        public async Task ADocumentLinkedToAFormFromTheRepositoryOpensInThePreview()
        {
            // The document is linked with the default member.
            using var program = await LaunchPadAsync();
            // InlineEditorAsync opens the seed form in the inline editor.
            await program.InlineEditorAsync(await program.SeedInspectionAsync());
            // The helper links the repository document to the form's links field.
            await program.LinkRepositoryDocumentAsync(await program.FormLinksAsync(), "Specifications.pdf");

            // The links are read again after the document is linked.
            var links = await program.FormLinksAsync();
            // The predicate picks the document link type.
            await program.TapGestureAsync(links.ShowLinkTypeCommand, t => t is DocumentLinkTypeViewModel);
            await program.ShownAsync<ViewEditDocumentLinkContentPage>(p => p.ViewModel != null);
            // TapDocumentAsync opens the named document from the field's documents.
            await program.TapDocumentAsync("Specifications.pdf");
            // The preview page must show.
            await program.ShownAsync<DocumentPreviewContentPage>();
        }

        /// <summary>
        /// The specifications picked from the repository for the seed form's links field are marked up before they are
        /// linked: an ink stroke drawn in the PDF editor is saved, and the preview shows the document with it (larger).
        /// </summary>
        /// <summary>The document picker, opened for the seed form's links field, opens the repository's folder and picks its document.</summary>
        [Fact]
        public async Task TheDocumentPickerOpensTheRepositorysFolderAndPicksItsDocument()
        {
            // The document is picked with the default member.
            using var program = await LaunchPadAsync();
            // InlineEditorAsync opens the seed form in the inline editor.
            await program.InlineEditorAsync(await program.SeedInspectionAsync());
            // The folder name is passed before the document's name, so the picker opens that
            // folder first.
            var preview = await program.PickRepositoryDocumentAsync(await program.FormLinksAsync(), "Drawings", "Ground floor.pdf");
            // The preview must list exactly that one document, by name with its extension.
            await program.ShownAsync<LinkDocumentListPreviewContentPage>(_ => preview.Documents.SingleOrDefault()?.DocumentNameWithExtension == "Ground floor.pdf");
        }

        [Fact]
        public async Task AnInkMarkupOfARepositoryPdfIsSavedAndShownInThePreview()
        {
            // The markup is made with the default member.
            using var program = await LaunchPadAsync();
            await program.InlineEditorAsync(await program.SeedInspectionAsync());
            // The document is picked from the repository for the form's links field.
            var preview = await program.PickRepositoryDocumentAsync(await program.FormLinksAsync(), "Specifications.pdf");
            // The file size before markup is kept, and the final wait needs a different size.
            var size = preview.Documents.Single().FileSize;
            // The markup action is found by its localised name among the bound actions, and
            // re-read at each call.
            UserInteractionDocumentActionViewModel Markup() => program.Views.Select(v => v.BindingContext).OfType<UserInteractionDocumentActionViewModel>().FirstOrDefault(a => a.ActionName == Strings.LinkFieldAddDocumentPdfMarkupDocumentActionName);
            // The markup action is awaited before it is tapped.
            await program.ShownAsync<LinkDocumentListPreviewContentPage>(_ => Markup() != null);

            await program.TapAsync(Markup().PerformActionCommand);
            // The PDF editor's view model is taken once it exists.
            var editor = (await program.ShownAsync<PdfEditorServiceContentPage>(p => p.ViewModel != null)).ViewModel;
            await program.TapAsync(editor.PickAnnotationToolCommand);
            // The predicate picks the ink tool from the tools offered.
            await program.TapAsync(editor.SelectAnnotationToolCommand, t => t is PdfAnnotationTool { AnnotationTool: AnnotationTool.Ink });
            // The annotation is applied, and then the document is saved.
            await program.TapAsync(editor.ApplyAnnotationCommand);
            await program.TapAsync(editor.SaveDocumentCommand);

            // The wait ends once the preview's single document reports a size different from the
            // one before markup.
            await program.ShownAsync<LinkDocumentListPreviewContentPage>(_ => preview.Documents.SingleOrDefault()?.FileSize is { } shown && shown != size);
        }

        [Fact]
        public async Task AnAddedIssueIsDeletedFromItsDetailsMenuOnceConfirmedAndLeavesTheFinder()
        {
            // The issue is added and deleted with the default member.
            using var program = await LaunchPadAsync();
            var finder = await program.NewObservationAsync();
            // The ids listed before the add are kept, so the added one can be found and the final
            // list compared.
            var seeded = finder.Results.Select(r => r.ClientId).ToList();
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            program.Type("Loose tile", e => e.BindingContext is IssueEditTextFieldViewModel);
            await program.TapAsync(edit.SaveCommand);
            // The added id is the one result missing from the kept list.
            var added = (await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == seeded.Count + 1)).ViewModel.Results.Single(r => !seeded.Contains(r.ClientId)).ClientId;

            // No predicate chooses the row, so the wait on the next line only passes if the tapped
            // row is the added one.
            await program.TapGestureAsync(finder.SelectIssueCommand);
            // The detail is awaited by the added id.
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel?.ClientId == added)).ViewModel;
            // The delete command opens a confirmation dialog.
            await program.TapMenuItemAsync(detail.DeleteIssueCommand);
            // Cancel must leave the detail shown. The delete is then reopened and confirmed.
            await RunningProgram.PressAsync(Strings.ButtonCancelTitle, global::Android.Content.DialogButtonType.Negative);
            await program.TapMenuItemAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.DeleteIssueCommand);
            // OK confirms the delete.
            await RunningProgram.PressAsync(Strings.ButtonOkTitle, global::Android.Content.DialogButtonType.Positive);

            // SequenceEqual needs the same ids in the same order as before the add.
            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Select(r => r.ClientId).SequenceEqual(seeded) == true);
        }

        [Fact]
        public async Task AProcessControllerHistoryOpensFromItsDetailsMenu()
        {
            // The history is opened with the default member.
            using var program = await LaunchPadAsync();
            var process = await program.SeedInspectionAsync();

            // The controller history opens from the detail's menu.
            await program.TapMenuItemAsync(process.ShowControllerHistoryCommand);
            // The history must show Site team.
            await program.ShownAsync<ItemControllerHistoryPopupPage>(p => p.ViewModel != null && program.Views.OfType<Label>().Any(l => l.Text == "Site team"));
        }

        /// <summary>The controller history shown lists the team given with its date.</summary>
        private static bool ListsWithDate(RunningProgram program, string team) =>
            program.Views.OfType<RecordDateLabel>().Any(d => d.BindingContext is ItemControllerHistorySummaryViewModel { ControllingTeam: var t } && t == team && !string.IsNullOrEmpty(d.Date));

        /// <summary>
        /// The seed observation's and inspection's controller is changed to Quality team from their controller
        /// histories, which list it with its date; pushed, another member's device (bruno.silva, of both teams) pulls it.
        /// </summary>
        [Fact]
        public async Task TheSeedItemsControllerIsChangedToAnotherTeamListedAndPushed()
        {
            // The local function takes the command that opens a controller history, so the same
            // steps serve the observation and the inspection.
            async Task ChangeControllerAsync(RunningProgram program, ICommand showControllerHistory)
            {
                await program.TapMenuItemAsync(showControllerHistory);
                // The history is awaited until its change command can run.
                var history = (await program.ShownAsync<ItemControllerHistoryPopupPage>(p => p.ViewModel != null && ((ICommand)p.ViewModel.ChangeItemControllerCommand).CanExecute(null))).ViewModel;
                await program.TapAsync(history.ChangeItemControllerCommand);
                var change = (await program.ShownAsync<ChangeItemControllerPopupPage>(p => p.ViewModel != null)).ViewModel;
                await program.TapAsync(change.PickControllingTeamCommand);
                // The team is chosen in two steps: By team, then the team.
                await program.PickAsync("By team");
                await program.PickAsync("Quality team");
                // Save waits until the view model holds Quality team.
                await program.TapAsync((await program.ShownAsync<ChangeItemControllerPopupPage>(_ => change.ControllingTeam == "Quality team")).ViewModel.SaveCommand);
                // Two entries: the existing one and the new one, with Quality team dated.
                await program.ShownAsync<ItemControllerHistoryPopupPage>(_ => history.ControllerHistories.Count == 2 && ListsWithDate(program, "Quality team"));
                // Back leaves the history for the detail.
                await program.TapAsync(history.BackCommand);
            }

            // The using block ends the first program before the second member starts.
            using (var program = await LaunchPadAsync())
            {
                var issue = await SeedIssueAsync(program);
                // The seed observation's controller is changed first. Back twice then leads to the
                // launch pad.
                await ChangeControllerAsync(program, issue.ShowControllerHistoryCommand);
                await program.TapAsync((await program.ShownAsync<IssueDetailContentPage>()).ViewModel.BackCommand);
                await program.TapAsync((await program.ShownAsync<IssueFinderBackdropContentPage>()).ViewModel.BackCommand);

                var process = await program.SeedInspectionAsync();
                // The seed inspection's controller is changed the same way.
                await ChangeControllerAsync(program, process.ShowControllerHistoryCommand);
                await program.TapAsync((await program.ShownAsync<ProcessDetailContentPage>()).ViewModel.BackCommand);
                await program.TapAsync((await program.ShownAsync<ProcessFinderBackdropContentPage>()).ViewModel.BackCommand);

                // Back reaches the project list, whose row pushes the changes.
                await program.TapAsync((await program.ShownAsync<ProjectLaunchPadContentPage>()).ViewModel.BackCommand);
                // The row's synchronise command pushes both controller changes.
                await program.TapRowAsync(r => r.SynchronizeProjectCommand);
                // The row's open command is awaited after the synchronisation.
                await program.RowAsync(r => r.OpenProjectCommand);
            }

            using var other = await LaunchPadAsync("bruno.silva", "Quay-Side-7");
            // The second member opens the seed observation's controller history from its detail's
            // menu.
            await other.TapMenuItemAsync((await SeedIssueAsync(other)).ShowControllerHistoryCommand);
            // The pulled history must list Quality team with a date.
            await other.ShownAsync<ItemControllerHistoryPopupPage>(_ => ListsWithDate(other, "Quality team"));
        }

        [Fact]
        public async Task AFormsCommentsAndHistoryOpenFromItsMenu()
        {
            // The form's comments and history are opened with the default member.
            using var program = await LaunchPadAsync();
            await program.TapGestureAsync((await program.SeedInspectionAsync()).ShowFormCommand);
            var viewer = (await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel;

            // The comment history opens from the viewer's menu and closes with its own command.
            await program.TapMenuItemAsync(viewer.ShowCommentHistoryCommand);
            await program.TapAsync((await program.ShownAsync<FormViewerFormCommentHistoryPopupPage>(p => p.ViewModel != null)).ViewModel.CloseHistoryCommand);

            // The form history opens from the viewer's menu.
            await program.TapMenuItemAsync((await program.ShownAsync<FormViewerContentPage>()).ViewModel.ShowFormHistoryCommand);
            await program.ShownAsync<FormAggregatedHistoryContentPage>(p => p.ViewModel != null);
        }

        [Fact]
        public async Task AFormsFieldsAreFilledInTheInlineEditorAndItsStatusChanges()
        {
            // The form is filled with the default member.
            using var program = await LaunchPadAsync();
            // The form opens in the inline editor.
            var viewer = await program.InlineEditorAsync(await program.SeedInspectionAsync());
            // A user types once the form shows its fields with their values (the seed's slump).
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.Any(v => v.BindingContext is FormViewerInlineTextFieldViewModel && v is Entry)
                && program.Views.OfType<Entry>().Any(e => e.BindingContext is FormViewerInlineIntegerFieldViewModel && e.Text == "80"));
            // The text is typed into the form's text field, and the number into its integer field.
            program.Type("Formwork checked", e => e.BindingContext is FormViewerInlineTextFieldViewModel);
            program.Type("90", e => e.BindingContext is FormViewerInlineIntegerFieldViewModel);
            // A user ends the form some seconds after leaving its fields: the editor keeps a value once its field has been
            // left for 3 s; a status that ends the form sooner finds the fields no longer editable, and their typing is lost.
            await Task.Delay(TimeSpan.FromSeconds(4));

            // The status banner's tap opens the status history.
            await program.TapAsync(viewer.ShowFormStatusHistoryCommand);
            // The history makes a new status change each time the permissions tell it: the one shown with its default status is the last.
            var change = (await program.ShownAsync<Page>(p => p.BindingContext is FormViewerFormStatusHistoryViewModel { FormViewerChangeFormStatusViewModel.FormStatus: not null })).BindingContext as FormViewerFormStatusHistoryViewModel;
            // The edit command opens the choice of status.
            await program.TapAsync(change.FormViewerChangeFormStatusViewModel.EditFormStatusCommand);
            // Checked is picked, and the change is saved.
            await program.PickAsync("Checked");
            await program.TapAsync(change.FormViewerChangeFormStatusViewModel.SaveCommand);

            // "Checked" ends the form: the viewer closes on it. The process lists the form so, and the form reopened (in the
            // inline editor kept for the project) shows the values typed.
            var process = (await program.ShownAsync<ProcessDetailContentPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Checked"))).ViewModel;
            // The form is opened again from the process detail shown.
            await program.TapGestureAsync(process.ShowFormCommand);
            // Two input views must show the two values typed.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<InputView>().Count(e => e.Text is "Formwork checked" or "90") == 2);
        }

        [Fact]
        public async Task AFormsDueDateIsSetThroughTheDateDialogInTheInlineEditor()
        {
            // The due date is set with the default member.
            using var program = await LaunchPadAsync();
            // The form opens in the inline editor.
            await program.InlineEditorAsync(await program.SeedInspectionAsync());
            // The date field's view is awaited before its view model is read.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.Any(v => v.BindingContext is FormViewerInlineDateFieldViewModel));
            // First takes the first view bound to a date field, and its view model is cast.
            var due = (FormViewerInlineDateFieldViewModel)program.Views.First(v => v.BindingContext is FormViewerInlineDateFieldViewModel).BindingContext;

            // The field's command opens the date dialog.
            await program.TapAsync(due.ChangeDateCommand);
            // DataInputDialogAsync gives the Android dialog that is shown.
            var dialog = await program.DataInputDialogAsync();
            // The date is set directly on the dialog's date picker, not through taps.
            dialog.FindViewById<global::Android.Widget.DatePicker>(global::ApplicationService.Android.Resource.Id.spinnerDatePicker).DateTime = new DateTime(2026, 5, 2);
            // A user taps the button that reads "Set".
            new[] { global::ApplicationService.Android.Resource.Id.dialogClearButton, global::ApplicationService.Android.Resource.Id.dialogSetButton }
                .Select(id => dialog.FindViewById<global::Android.Widget.Button>(id)).Single(b => b.Text == "Set").PerformClick();

            // The year set must show in a label or an input view bound to the field.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.Any(v => v.BindingContext == due && (v is Label l && l.Text?.Contains("2026") == true || v is InputView e && e.Text?.Contains("2026") == true)));
            // It reads as a date, in the template's format.
            Assert.Contains("2 May 2026", program.Views.Where(v => v.BindingContext == due).Select(v => (v as Label)?.Text ?? (v as InputView)?.Text));
        }

        [Fact]
        public async Task AChecklistsCheckboxAndPassFailFieldsAreSetInTheInlineEditorAndReadBack()
        {
            // The checklist is filled with the default member.
            using var program = await LaunchPadAsync();
            var process = await program.SeedInspectionAsync();
            // The process is kept so its form can be opened again once the viewer is closed.
            var viewer = await program.InlineEditorAsync(process);
            // A user taps once the fields show editable: until the form is known to be editable (late on a loaded machine)
            // every field shows, disabled, and a tap does nothing.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<CheckboxView>().Any(c => c.IsEnabled) && program.Views.OfType<PassFailNACheckboxView>().Any(c => c.IsEnabled));
            // Single throws unless the form has one checkbox and one pass/fail/N-A field.
            await program.TapAsync(((FormViewerInlineCheckboxFieldViewModel)program.Views.OfType<CheckboxView>().Single().BindingContext).ChangeStateCommand);
            // One tap is expected to set the pass/fail/N-A field to Pass, which the next wait
            // checks.
            await program.TapAsync(((FormViewerInlinePassFailNaFieldViewModel)program.Views.OfType<PassFailNACheckboxView>().Single().BindingContext).ChangeStateCommand);
            // Both values are awaited before the viewer is closed.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<CheckboxView>().Single().IsChecked && program.Views.OfType<PassFailNACheckboxView>().Single().Value == PassFailNA.Pass);
            // Closing the viewer returns to the process detail.
            await program.TapAsync(viewer.CloseFormViewerCommand);

            // Reopened (in the inline editor kept for the project), the form reads them back.
            await program.ShownAsync<ProcessDetailContentPage>();
            // The command is taken from the process view model obtained before opening the viewer.
            await program.TapGestureAsync(process.ShowFormCommand);
            // The reopened form must show the box ticked and Pass set.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<CheckboxView>().Any(c => c.IsChecked) && program.Views.OfType<PassFailNACheckboxView>().Any(c => c.Value == PassFailNA.Pass));
        }
    }
}
