using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.Process.Detail;
using Program.Tests.Server;
using Program.Tests.Views;
using TalreRen.Forms.Controls;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.ItemController;
using TalreRen.Forms.View.ItemSubscribe;
using TalreRen.Forms.View.Picker.Location;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xunit;

namespace Program.Tests.Android
{
    /// <summary>
    /// From the start against the company server: the seed form's subscribers, dates and number field,
    /// and the head's signature dialog.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class FormsAndDialogsTests : IClassFixture<CompanyServer>
    {
        private readonly CompanyServer _server;

        public FormsAndDialogsTests(CompanyServer server) => _server = server;

        /// <summary>Signs in, downloads the seed project from its row (offline mode) and opens it: the launch pad.</summary>
        private async Task<RunningProgram> LaunchPadAsync(string user = "alice.martin", string password = "Harbour-2026")
        {
            var program = RunningProgram.Start();
            await program.LaunchPadAsync(_server.Url, user, password);
            return program;
        }

        /// <summary>The seed's 2025-03-11 (09:00 UTC) as the app shows a record's date, before its time.</summary>
        private const string SeedDate = "Tuesday, March 11, 2025";

        /// <summary>The slump's entry of the inline editor.</summary>
        private static Entry Slump(RunningProgram program) => program.Views.OfType<Entry>().SingleOrDefault(e => e.BindingContext is FormViewerInlineIntegerFieldViewModel);

        /// <summary>What the slump's entry tells under it (its validation's message), if anything.</summary>
        private static string Refusal(RunningProgram program) => ((IMaterialTextInputControl)Slump(program))?.AssistiveText;

        [Fact]
        public async Task AFormIsSubscribedToFromItsViewersMenu()
        {
            using var program = await LaunchPadAsync();
            await program.TapGestureAsync((await program.SeedInspectionAsync()).ShowFormCommand);
            var viewer = (await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel;

            await program.TapMenuItemAsync(viewer.ShowSubscribeFormCommand);
            var subscribers = (await program.ShownAsync<ItemSubscriberListPopupPage>(p => p.ViewModel != null)).ViewModel;
            await program.TapAsync(subscribers.AddUserCommand);
            await program.PickAsync("Select by user");
            await program.PickAsync("Bruno Silva");
            await program.ShownAsync<ItemSubscriberListPopupPage>(_ => program.Views.OfType<Label>().Any(l => l.Text == "Bruno Silva"));
            await program.TapAsync(subscribers.SaveCommand);

            // The list closes once the new subscriber is stored.
            await program.ShownAsync<FormViewerContentPage>();
        }

        [Fact]
        public async Task TheSignatureDialogOfAnIssuesSignatureFieldReadsClearAndSet()
        {
            using var program = await LaunchPadAsync();
            await program.NewObservationAsync();
            var edit = (await program.ShownAsync<IssueEditContentPage>(p => p.ViewModel?.IssueFields?.OfType<IssueEditSignatureFieldViewModel>().Any() == true)).ViewModel;

            await program.TapAsync(edit.IssueFields.OfType<IssueEditSignatureFieldViewModel>().Single().ChangeSignatureCommand);
            var dialog = await program.DataInputDialogAsync();

            Assert.Equal(new[] { "Clear", "Set" }, new[] { global::ApplicationService.Android.Resource.Id.dialogClearButton, global::ApplicationService.Android.Resource.Id.dialogSetButton }
                .Select(id => dialog.FindViewById<global::Android.Widget.Button>(id).Text));
        }

        /// <summary>The size of the signature the field shows, once it shows one.</summary>
        private static async Task<(int, int)> SignatureSizeAsync(RunningProgram program)
        {
            global::Presentation.ViewModel.Resource.ResourceViewModel signature = null;
            await program.ShownAsync<FormViewerContentPage>(_ => (signature = program.Views.Select(v => v.BindingContext).OfType<FormViewerInlineSignatureFieldViewModel>().FirstOrDefault()?.Signature) is { IsDownloaded: true });
            // The stored file is read decrypted, as it is read: a stream that can't seek.
            await using var stream = await signature.LoadResourceAsync();
            using var image = SkiaSharp.SKBitmap.Decode(SkiaSharp.SKData.Create(stream));
            return (image.Width, image.Height);
        }

        /// <summary>
        /// The checklist's signature is signed in the head's signature dialog opened from the inline editor, on a pad of
        /// its field's width on the form's page (500 of a 1240-pixel-wide A4 page, at 300 dpi); set, it is saved, and
        /// pushed: another member's device pulls it.
        /// </summary>
        [Fact]
        public async Task AFormsSignatureSetInTheSignatureDialogIsSavedAndPushed()
        {
            (int, int) signed;
            using (var program = await LaunchPadAsync())
            {
                var viewer = await program.InlineEditorAsync(await program.SeedInspectionAsync());
                await program.ShownAsync<FormViewerContentPage>(_ => program.Views.Any(v => v.BindingContext is FormViewerInlineSignatureFieldViewModel));
                await program.TapAsync(program.Views.Select(v => v.BindingContext).OfType<FormViewerInlineSignatureFieldViewModel>().First().ChangeSignatureCommand);
                var dialog = await program.DataInputDialogAsync();
                var pad = (global::Xamarin.Controls.SignaturePadView)((global::Android.Views.ViewGroup)dialog.FindViewById(global::ApplicationService.Android.Resource.Id.dialogContainerLinearLayout)).GetChildAt(0);
                pad.AddStroke(new System.Drawing.PointF(10, 10), new System.Drawing.PointF(200, 120));
                dialog.FindViewById<global::Android.Widget.Button>(global::ApplicationService.Android.Resource.Id.dialogSetButton).PerformClick();
                signed = await SignatureSizeAsync(program);
                Assert.Equal(1000, signed.Item1);

                await program.SynchroniseFromFormViewerAsync(viewer);
            }

            using var other = await LaunchPadAsync("bruno.silva", "Quay-Side-7");
            await other.InlineEditorAsync(await other.SeedInspectionAsync());
            Assert.Equal(signed, await SignatureSizeAsync(other));
        }

        /// <summary>
        /// The seed's dates read as the seed has them (2025-03-11): the inspection's controller history and its form's
        /// status history.
        /// </summary>
        [Fact]
        public async Task TheSeedInspectionsControllerAndFormStatusHistoriesReadTheSeedsDates()
        {
            using var program = await LaunchPadAsync();
            var process = await program.SeedInspectionAsync();

            await program.TapMenuItemAsync(process.ShowControllerHistoryCommand);
            var controllers = await program.ShownAsync<ItemControllerHistoryPopupPage>(p => p.ViewModel != null && program.Views.OfType<RecordDateLabel>().Any(d => !string.IsNullOrEmpty(d.Date)));
            Assert.StartsWith(SeedDate, program.Views.OfType<RecordDateLabel>().Single().Date);
            await program.TapAsync(controllers.ViewModel.BackCommand);

            await program.TapGestureAsync((await program.ShownAsync<ProcessDetailContentPage>()).ViewModel.ShowFormCommand);
            var viewer = (await program.ShownAsync<FormViewerContentPage>(p => p.ViewModel != null)).ViewModel;
            // The status banner's tap opens the status history.
            await program.TapAsync(viewer.ShowFormStatusHistoryCommand);
            await program.ShownAsync<FormViewerFormStatusHistoryPopupPage>(_ => program.Views.OfType<RecordDateLabel>().Any(d => !string.IsNullOrEmpty(d.Date)));
            Assert.StartsWith(SeedDate, program.Views.OfType<RecordDateLabel>().Single().Date);
        }

        /// <summary>
        /// A slump typed wrong is refused; the one typed after it is kept: read back as the form reopens, and pushed
        /// (another member's device pulls it).
        /// </summary>
        [Fact]
        public async Task ASlumpTypedAfterARefusedOneIsReadBackAndPushed()
        {
            string dataFolder;
            using (var program = await LaunchPadAsync())
            {
                dataFolder = program.DataFolder;
                var viewer = await program.InlineEditorAsync(await program.SeedInspectionAsync());
                await program.ShownAsync<FormViewerContentPage>(_ => Slump(program)?.Text == "80");

                program.Type("12a", e => e.BindingContext is FormViewerInlineIntegerFieldViewModel);
                await program.ShownAsync<FormViewerContentPage>(_ => Refusal(program) == "Enter a valid number or calculation.");
                program.Type("120", e => e.BindingContext is FormViewerInlineIntegerFieldViewModel);
                await program.ShownAsync<FormViewerContentPage>(_ => Refusal(program) == null);
                await program.TapAsync(viewer.CloseFormViewerCommand);

                await program.TapGestureAsync((await program.ShownAsync<ProcessDetailContentPage>()).ViewModel.ShowFormCommand);
                await program.ShownAsync<FormViewerContentPage>(_ => Slump(program)?.Text == "120");
            }

            using (var again = RunningProgram.Start(dataFolder))
            {
                await again.TapRowAsync(r => r.SynchronizeProjectCommand);
                await again.RowAsync(r => r.OpenProjectCommand);
            }

            using var other = await LaunchPadAsync("bruno.silva", "Quay-Side-7");
            await other.InlineEditorAsync(await other.SeedInspectionAsync());
            await other.ShownAsync<FormViewerContentPage>(_ => Slump(other)?.Text == "120");
        }
    }
}
