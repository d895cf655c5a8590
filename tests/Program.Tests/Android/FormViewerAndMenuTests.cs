using System.Linq;
using System.Threading.Tasks;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.ItemController;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Menu;
using Xamarin.Forms;
using Xunit;
using MenuItem = TalreRen.Toolkit.XF.Controls.Menu.MenuItem;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the form viewer's status banner and all-fields view, and what the
    /// more-actions menus offer.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class FormViewerAndMenuTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public FormViewerAndMenuTests(CompanyServer server) => _server = server;

        private async Task<RunningProgram> LaunchPadAsync()
        {
            var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url);
            return program;
        }

        /// <summary>The banner shows the form's status; its tap opens the status history, where the status changes, and the banner then shows the new one.</summary>
        [Fact]
        public async Task AFormsStatusChangesFromItsBanner()
        {
            using var program = await LaunchPadAsync();
            await program.TapGestureAsync((await program.SeedInspectionAsync()).ShowFormCommand);
            var viewer = (await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel;
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<Button>().Any(b => b.Command == viewer.ShowFormStatusHistoryCommand && b.Text == "To check"));

            await program.TapAsync(viewer.ShowFormStatusHistoryCommand);
            // The history makes a new status change each time the permissions tell it: the one shown with its default status is the last.
            var change = (await program.ShownAsync<Page>(p => p.BindingContext is FormViewerFormStatusHistoryViewModel { FormViewerChangeFormStatusViewModel.FormStatus: not null })).BindingContext as FormViewerFormStatusHistoryViewModel;
            await program.TapAsync(change.FormViewerChangeFormStatusViewModel.EditFormStatusCommand);
            await program.PickAsync("Draft");
            await program.TapAsync(change.FormViewerChangeFormStatusViewModel.SaveCommand);

            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<Button>().Any(b => b.Command == viewer.ShowFormStatusHistoryCommand && b.Text == "Draft"));
        }

        /// <summary>The seed form's computed field ("Twice the slump") shows in the inline editor's all-fields view, with twice the slump typed.</summary>
        [Fact]
        public async Task AComputedFieldShowsItsValueInTheInlineEditorsAllFieldsView()
        {
            using var program = await LaunchPadAsync();
            var viewer = await program.InlineEditorAsync(await program.SeedInspectionAsync());
            // A user reads the form once its fields can be edited.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<Entry>().Any(e => e.BindingContext is FormViewerInlineIntegerFieldViewModel && e.Text == "80" && e.IsEnabled));

            // The button shows all fields, unless its icon tells they show already (the editor shows every field
            // once it has found none editable, as before the form is known to be editable).
            var editor = (InlineEditorFormViewerControlViewModel)viewer.FormViewerControlViewModel;
            if (!editor.AllFieldsShown)
                await program.TapAsync(editor.SetIsAllFieldsShownCommand);
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.Any(v => v.BindingContext is FormViewerInlineReadOnlyIntegerFieldViewModel && v is InputView)
                && program.Views.OfType<Entry>().Any(e => e.BindingContext is FormViewerInlineIntegerFieldViewModel && e.Text == "80"));
            // A user reads the fields shown anew before typing (their values come back to them meanwhile).
            await Task.Delay(1000);
            program.Type("90", e => e.BindingContext is FormViewerInlineIntegerFieldViewModel);

            // The slump is kept once the user leaves it, and the computation fills the field from it.
            await program.ShownAsync<FormViewerContentPage>(_ => program.Views.OfType<InputView>().Any(e => e.BindingContext is FormViewerInlineReadOnlyIntegerFieldViewModel && e.Text == "180"));
        }

        /// <summary>INS-001's detail menu offers no Edit or Delete while their commands can't run; an item whose command can run still works.</summary>
        [Fact]
        public async Task AMenuOffersOnlyTheItemsWhoseCommandsCanRun()
        {
            using var program = await LaunchPadAsync();
            var process = await program.SeedInspectionAsync();
            await program.ShownAsync<Page>(_ => process.ClientId == "INS-001");

            await program.TapAsync(program.Views.OfType<ImageButton>().Single(b => b.Behaviors.OfType<ShowPopupOnClickBehavior>().Any(p => p.PopupPage is MenuPopupPage)).Command);
            MenuItem Item(System.Windows.Input.ICommand command) => program.Views.OfType<MenuView>().SelectMany(m => m.MenuGroups.Cast<MenuGroup>()).SelectMany(g => g).OfType<MenuItem>().FirstOrDefault(i => i.Command == command);
            bool Offered(MenuItem item) => program.Views.OfType<LabelWithIconAndBadge>().Any(l => l.BindingContext == item && l.IsEnabled);
            await program.ShownAsync<MenuPopupPage>(_ => Item(process.ShowControllerHistoryCommand) is { } control && Offered(control));

            Assert.False(((System.Windows.Input.ICommand)process.EditProcessCommand).CanExecute(null));
            Assert.False(((System.Windows.Input.ICommand)process.DeleteProcessCommand).CanExecute(null));
            Assert.False(Offered(Item(process.EditProcessCommand)));
            Assert.False(Offered(Item(process.DeleteProcessCommand)));

            await program.TapAsync(Item(process.ShowControllerHistoryCommand).MenuItemClickedCommand);
            await program.ShownAsync<ItemControllerHistoryPopupPage>(p => p.ViewModel != null && program.Views.OfType<Label>().Any(l => l.Text == "Site team"));
        }
    }
}
