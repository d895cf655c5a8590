using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Google.Android.Material.TextField;
using Presentation.Resources.i18n;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Picker.Form;
using Presentation.ViewModel.Process.Summary;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.FormViewer.AutoFill;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.Picker.Form;
using TalreRen.Forms.View.Picker.Location;
using TalreRen.Forms.View.Picker.Process;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: an issue's comment added from its detail, and a new
    /// issue filled from its edit page with the values of the previous one.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class IssueCommentsAndAutoFillTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public IssueCommentsAndAutoFillTests(CompanyServer server) => _server = server;

        /// <summary>
        /// On the seed observation's comments card, the add button opens the comment popup, whose action
        /// stays disabled while the comment is blank; its editor, which sets no line count, starts one line
        /// tall; the comment typed is added to the card.
        /// </summary>
        [Fact]
        public async Task ACommentIsAddedFromTheIssueDetailAndABlankOneIsRefused()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            await program.TapQualityTileAsync("Observations");
            await program.TapGestureAsync((await program.ShownAsync<IssueFinderBackdropContentPage>(p => p.ViewModel.Results?.Count > 0)).ViewModel.SelectIssueCommand);
            var detail = (await program.ShownAsync<IssueDetailContentPage>(p => p.ViewModel != null)).ViewModel;
            // The user swipes to the comments card.
            program.Views.OfType<TalreRen.Forms.Controls.CarouselView>().Single().Position = 1;
            await program.TapAsync(detail.AddCommentCommand);

            var popup = (await program.ShownAsync<IssueDetailAddCommentPopupPage>(p => p.ViewModel != null && program.Views.OfType<MaterialEditor>().Any(e => Platform.GetRenderer(e) != null))).ViewModel;
            Button Add() => program.Views.OfType<Button>().Single(b => b.Command == popup.AddCommentCommand);
            var editor = program.Views.OfType<MaterialEditor>().Single();
            Assert.Equal(1, ((ViewRenderer<Editor, TextInputLayout>)Platform.GetRenderer(editor)).Control.EditText.MinLines);
            program.Type("   ");
            await program.ShownAsync<IssueDetailAddCommentPopupPage>(_ => popup.Comment == "   ");
            Assert.False(Add().IsEnabled);

            program.Type("The crack has not grown since Monday");
            await program.ShownAsync<IssueDetailAddCommentPopupPage>(_ => Add().IsEnabled);
            await program.TapAsync(popup.AddCommentCommand);

            await program.ShownAsync<IssueDetailContentPage>(_ => program.Views.Select(v => v.BindingContext).OfType<IssueCommentViewModel>().Any(c => c.Comment == "The crack has not grown since Monday"));
        }

        /// <summary>
        /// A new observation's edit page offers, in its banner, to fill it with the values of the previous
        /// observation (the seed's): its Fill button fills the description.
        /// </summary>
        [Fact]
        public async Task ANewIssueIsFilledWithTheValuesOfThePreviousOneFromItsEditPagesBanner()
        {
            using var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            await program.NewObservationAsync();

            Button Fill() => program.Views.OfType<Button>().FirstOrDefault(b => b.Text == Strings.IssueEditAutoFillWithPreviousIssueInstanceInformativeMessagePositiveButtonTitle);
            // A user reads the fields and the offer above them.
            await program.ShownAsync<IssueEditContentPage>(_ => program.Views.Any(v => v.BindingContext is IssueEditLinkFieldViewModel) && program.Views.OfType<Label>().Any(l => l.Text == Strings.IssueEditAutoFillWithPreviousIssueInstanceInformativeMessage) && Fill() != null);
            await program.TapAsync(Fill().Command);

            await program.ShownAsync<IssueEditContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.BindingContext is IssueEditTextFieldViewModel && e.Text == "Crack in the lobby wall") && Fill() == null);
        }

        /// <summary>
        /// A new inspection's form is filled from INS-001's, its Cleaned box ticked first, from the form's menu: the
        /// editor lists the source form's fields with their values, and the ticked box is copied, saved and pushed
        /// (another member's device pulls it).
        /// </summary>
        [Fact]
        public async Task ANewFormIsAutoFilledFromTheSeedFormWithItsTickedBoxAndPushed()
        {
            using (var program = RunningProgram.Start())
            {
                await program.LaunchPadAsync(_server.Url);
                var seed = await program.InlineEditorAsync(await program.SeedInspectionAsync());
                await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<CheckboxView>().Any(c => c.IsEnabled));
                await program.TapAsync(((FormViewerInlineCheckboxFieldViewModel)program.Views.OfType<CheckboxView>().Single().BindingContext).ChangeStateCommand);
                await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<CheckboxView>().Single().IsChecked);
                await program.TapAsync(seed.CloseFormViewerCommand);
                await program.TapAsync((await program.ShownAsync<ProcessDetailContentPage>()).ViewModel.BackCommand);
                await program.TapAsync((await program.ShownAsync<ProcessFinderBackdropContentPage>()).ViewModel.BackCommand);

                await program.AddInspectionAsync("REF-F");
                var form = (await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel;
                // A user opens the menu once the form's fields show.
                await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<CheckboxView>().Any(c => c.IsEnabled));
                await program.TapMenuItemAsync(form.AutoFillFormCommand);
                await program.TapGestureAsync((await program.ShownAsync<ProcessPickerBackdropContentPage>(p => p.ViewModel?.Results?.Count > 0)).ViewModel.SelectValueCommand);
                await program.TapGestureAsync((await program.ShownAsync<FormPickerPopupPage>(p => p.ViewModel != null)).ViewModel.SelectValueCommand, o => o is FormOptionViewModel);
                // A user saves once the fields show: the seed form's slump and its ticked box.
                var autoFill = (await program.ShownAsync<FormAutoFillEditorContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.Text == "80")
                                                                                              && program.Views.OfType<CheckboxView>().Any(c => c.BindingContext is FormAutoFillCheckboxFieldViewModel && c.IsChecked))).ViewModel;
                await program.TapAsync(autoFill.SaveCommand);

                await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<CheckboxView>().Any(c => c.IsChecked));
                await program.SynchroniseFromFormViewerAsync(form);
            }

            using var other = RunningProgram.Start();
            await other.LaunchPadAsync(_server.Url, "bruno.silva", "Quay-Side-7");
            await other.TapQualityTileAsync("Inspections");
            var finder = (await other.ShownAsync<ProcessFinderBackdropContentPage>(p => p.ViewModel.Results?.Count == 2)).ViewModel;
            await other.TapGestureAsync(finder.SelectProcessCommand, r => ((ProcessSummaryViewModel)r).ClientId != "INS-001");
            await other.InlineEditorAsync((await other.ShownAsync<ProcessDetailContentPage>(p => p.ViewModel?.ExternalReference == "REF-F")).ViewModel);
            await other.ShownAsync<FormViewerContentPage>(_ => other.Views.OfType<CheckboxView>().Any(c => c.IsChecked));
        }
    }
}
