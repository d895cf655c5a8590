using System.Linq;
using System.Threading.Tasks;
using Android.Views.InputMethods;
using Android.Widget;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using TalreRen.Forms.Controls.InputViewDropdown;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.UnifiedSearch.FieldData;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.Picker.Location;
using TalreRen.Forms.View.Process.AddEdit;
using TalreRen.Forms.View.Process.Detail;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: an observation's list pick, its number filter and
    /// a second edit, and an inspection deleted from its detail, through the pages a user has.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class ItemJobsTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public ItemJobsTests(CompanyServer server) => _server = server;

        /// <summary>Signs in, downloads the seed project from its row (offline mode) and opens it: the launch pad.</summary>
        private async Task<RunningProgram> LaunchPadAsync()
        {
            var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            return program;
        }

        /// <summary>Severity picked "High" in the add-issue edit page stays picked, is saved and shows in the new issue's detail.</summary>
        [Fact]
        public async Task AListPickInTheAddIssueEditPageSticksAndIsReadBackFromTheDetail()
        {
            using var program = await LaunchPadAsync();
            var finder = await program.NewObservationAsync();
            var seeded = finder.Results.Select(r => r.ClientId).ToList();

            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView))).ViewModel;
            program.Type("Chipped step", e => e.BindingContext is IssueEditTextFieldViewModel);
            var severity = edit.IssueFields.OfType<IssueEditListFieldViewModel>().Single();
            await program.TapAsync(severity.ChangeValueCommand);
            await program.PickAsync("High");
            await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v is Label { Text: "High" } or InputView { Text: "High" }));
            await program.TapAsync(edit.SaveCommand);

            var added = (await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == seeded.Count + 1)).ViewModel.Results.Single(r => !seeded.Contains(r.ClientId));
            await program.TapGestureAsync(finder.SelectIssueCommand, r => ((IssueSummaryViewModel)r).ClientId == added.ClientId);
            await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel?.ClientId == added.ClientId && program.Views.OfType<Label>().Any(l => l.Text == "High"));
        }

        /// <summary>The Observations finder's number filter, set to a number no observation has, leaves no result.</summary>
        [Fact]
        public async Task TheIssueNumberFilterFiltersTheFinder()
        {
            using var program = await LaunchPadAsync();
            var finder = await program.ObservationFiltersAsync();
            await program.TapAsync(finder.ViewModel.UnifiedSearchViewModel.AddFilterCommand);
            await program.PickAsync(Strings.UnifiedSearchIssueIssueIdCriteriaTitle);

            // Number 2 (the seed's observation is number 1), taken with the keyboard's Done key.
            await program.ShownAsync<IssueFinderBackdropContentPage>(_ => program.Views.Any(v => v is Entry && v.BindingContext is IntegerMultiValueFilterViewModel));
            program.Type("2", e => e.BindingContext is IntegerMultiValueFilterViewModel);
            ((ViewRenderer<Entry, EditText>)Platform.GetRenderer(program.Views.OfType<Entry>().Single(e => e.BindingContext is IntegerMultiValueFilterViewModel))).Control.OnEditorAction(ImeAction.Done);
            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.DismissBackLayerCommand)));

            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 0);
        }

        /// <summary>
        /// The Observations finder's data filter: "Obs" typed lists the Observation template, whose description
        /// containing "crack" keeps the seed observation, "leak" none, and equal to nothing leaves it out; the status
        /// filter's "Clo" lists Closed.
        /// </summary>
        [Fact]
        public async Task TheDataFilterFiltersTheFinderByATemplatesFieldAndTheStatusFilterListsItsStatuses()
        {
            using var program = await LaunchPadAsync();
            var finder = await program.ObservationFiltersAsync();
            await program.TapAsync(finder.ViewModel.UnifiedSearchViewModel.AddFilterCommand);
            await program.PickAsync(Strings.UnifiedSearchIssueIssueFieldDataCriteriaTitle);
            var data = await SuggestAsync(program, Strings.UnifiedSearchIssueIssueFieldDataCriteriaTitle, "Obs");
            await program.PickAsync("Observation");

            // Its description contains "crack".
            var builder = (await program.ShownAsync<TemplateFieldDataConditionBuilderPopupPage>(p => p.ViewModel != null)).ViewModel;
            await program.TapAsync(builder.AddConditionCommand);
            await program.PickAsync("Description");
            await program.TapAsync((await program.ShownAsync<TemplateFieldDataConditionBuilderPopupPage>(_ => builder.FieldDataConditions.Count == 1)).ViewModel.FieldDataConditions.Single().SelectDataOperatorCommand);
            await program.PickAsync(Strings.UnifiedSearchFieldDataOperatorContainTitle);
            await TypeValueAsync("crack");
            await program.TapAsync((await program.ShownAsync<InputViewDropdownPopupPage>()).CloseCommand);
            // The filters apply as the panel closes: a search shows new results.
            var shown = finder.ViewModel.Results;
            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.DismissBackLayerCommand)));
            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results != shown && p.ViewModel.Results.Select(r => r.ClientId).SequenceEqual(new[] { "OBS-001" }));

            // The condition opened from its chip again: "leak".
            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.ShowBackLayerCommand)));
            await program.TapAsync(((FieldDataFilterViewModel)data).OpenFieldDataConditionBuilderCommand);
            await TypeValueAsync("leak");
            shown = finder.ViewModel.Results;
            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.DismissBackLayerCommand)));
            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results != shown && p.ViewModel.Results.Count == 0);

            // Its description equals nothing: the seed observation's is not blank.
            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.ShowBackLayerCommand)));
            await program.TapAsync(((FieldDataFilterViewModel)data).OpenFieldDataConditionBuilderCommand);
            await program.TapAsync((await program.ShownAsync<TemplateFieldDataConditionBuilderPopupPage>(_ => builder.FieldDataConditions.Count == 1)).ViewModel.FieldDataConditions.Single().SelectDataOperatorCommand);
            await program.PickAsync(Strings.UnifiedSearchFieldDataOperatorEqualTitle);
            await TypeValueAsync("");
            shown = finder.ViewModel.Results;
            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.DismissBackLayerCommand)));
            await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results != shown && p.ViewModel.Results.All(r => r.ClientId != "OBS-001"));

            await program.TapAsync(await program.BoundCommandAsync(nameof(finder.ShowBackLayerCommand)));
            await program.TapAsync(finder.ViewModel.UnifiedSearchViewModel.AddFilterCommand);
            await program.PickAsync(Strings.UnifiedSearchIssueStatusCriteriaTitle);
            await SuggestAsync(program, Strings.UnifiedSearchIssueStatusCriteriaTitle, "Clo");
            await program.ShownAsync<InputViewDropdownPopupPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Closed"));

            async Task TypeValueAsync(string value)
            {
                await program.ShownAsync<TemplateFieldDataConditionBuilderPopupPage>(_ => program.Views.Any(v => v is Entry && v.BindingContext is TextWithBarcodeScanningValueEditorViewModel));
                program.Type(value, e => e.BindingContext is TextWithBarcodeScanningValueEditorViewModel);
                await program.TapAsync(builder.BackCommand);
            }
        }

        /// <summary>Touches the entry of the filter named so, which opens its dropdown, and types the text there; gives the filter.</summary>
        private static async Task<FilterViewModel> SuggestAsync(RunningProgram program, string filter, string text)
        {
            Entry Entry() => program.Views.OfType<Entry>().FirstOrDefault(e => (e.BindingContext as FilterViewModel)?.Name == filter);
            await program.ShownAsync<IssueFinderBackdropContentPage>(_ => Entry() != null);
            var entry = Entry();
            await program.TouchAsync(entry);
            await program.ShownAsync<InputViewDropdownPopupPage>(_ => program.Views.Contains(entry));
            program.Type(text, e => e == entry);
            return (FilterViewModel)entry.BindingContext;
        }

        /// <summary>The seed observation edited from its detail's menu, then opened for edit again: the second edit shows the first's description.</summary>
        [Fact]
        public async Task ASecondEditOfAnIssueShowsTheFirstEditsValues()
        {
            using var program = await LaunchPadAsync();
            await program.TapQualityTileAsync("Observations");
            await program.TapGestureAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel.SelectIssueCommand);
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;

            await program.TapMenuItemAsync(detail.EditIssueCommand);
            var edit = (await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView { Text: "Crack in the lobby wall" }))).ViewModel;
            program.Type("Crack widened", e => e.BindingContext is IssueEditTextFieldViewModel);
            await program.TapAsync(edit.SaveCommand);
            await program.ShownAsync<IssueDetailContentPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Crack widened"));

            await program.TapMenuItemAsync(detail.EditIssueCommand);
            await program.ShownAsync<IssueEditContentPage>(p => p.ViewModel != edit && program.Views.Any(v => v.BindingContext is IssueEditTextFieldViewModel && v is InputView { Text: "Crack widened" }));
        }

        /// <summary>
        /// An inspection added in one run of the app (not yet on the server) is deleted in the next from its detail's
        /// menu, once confirmed (the dialog's OK): the Inspections finder behind it no longer lists it.
        /// </summary>
        [Fact]
        public async Task AnAddedProcessIsDeletedFromItsDetailsMenuAndLeavesTheFinder()
        {
            string dataFolder;
            using (var program = await LaunchPadAsync())
            {
                dataFolder = program.DataFolder;
                await program.AddInspectionAsync("REF-X");
            }

            using var again = RunningProgram.Start(dataFolder);
            await again.TapRowAsync(r => r.OpenProjectCommand);
            await again.TapQualityTileAsync("Inspections");
            var finder = (await again.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2)).ViewModel;
            await again.TapGestureAsync(finder.SelectProcessCommand, r => ((ProcessSummaryViewModel)r).ClientId != "INS-001");
            // The new inspection opens on its form; closed, the form leaves its detail.
            await again.TapAsync((await again.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel.CloseFormViewerCommand);
            var detail = (await again.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel?.ExternalReference == "REF-X")).ViewModel;

            await again.TapMenuItemAsync(detail.DeleteProcessCommand);
            // The confirming button is the one that reads OK.
            await RunningProgram.PressAsync(Strings.ButtonOkTitle);

            await again.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Select(r => r.ClientId).SequenceEqual(new[] { "INS-001" }) == true);
        }
    }
}
