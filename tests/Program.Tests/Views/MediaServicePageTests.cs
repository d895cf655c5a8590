/*
 * Tests the PDF editor and camera pages that the app obtains as services, building them the way
 * their registrations build them. For the editor, a helper writes a one-page PDF into a new temp
 * folder and stubs storage to hand back a given tool history. It wraps the page in a navigation
 * page provider, drives it through Appearing and waits for the tool list, then starts an edit and
 * returns the page, the file path and the pending result. The editor tests then pick a tool,
 * apply, undo, redo, save or go back. The camera tests toggle the flash and take a 40 by 30
 * picture into the device gallery.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using ApplicationService.File;
using Common.Contract;
using Common.Contract.Storage;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using ReactiveUI;
using Syncfusion.SfPdfViewer.XForms;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.Implementation.ApplicationService.Media;
using TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using Xunit;

namespace Program.Tests.Views
{
    /// <summary>
    /// The camera and PDF editor pages the app resolves as services, built as their registrations build them.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class MediaServicePageTests
    {
        /// <summary>
        /// Every call starts from a new folder and file, so one test's saves never meet another's;
        /// the edit task is left pending for the caller to drive and await.
        /// </summary>
        private static async Task<(PdfEditorServiceContentPage Page, string Pdf, Task<ITempFile> Edited)> OpenPdfEditor(string history)
        {
            AppTests.StartApp();
            // A GUID subfolder under the temp path keeps each call's files apart.
            var files = new FileService(Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString()));
            var pdf = Path.Combine(files.RootDirectory, "plan.pdf");
            // PdfSharp writes a document with a single blank page, a small valid input for the
            // editor to open.
            using (var document = new PdfSharp.Pdf.PdfDocument())
            {
                document.AddPage();
                document.Save(pdf);
            }
            var storage = Stub<IStorageService<string, string>>.Create();
            // Only the history key is reported as present, and every restore returns the given
            // history, so the delegate reads exactly that list.
            storage.On["ContainsAsync"] = a => Task.FromResult((string)a[0] == "lastPdfAnnotationToolStorageKey");
            storage.Returns("RestoreAsync", Task.FromResult(history));
            // As the registration builds it; the service then adds it to the navigation stack and shows it.
            var provider = new NavigationPageServiceProvider<PdfEditorServiceContentPage, IPdfEditorService>(
                new PdfEditorServiceContentPage(new RecordingLogger(), files, new PdfEditorServiceDelegate(storage.Object)));
            var page = (PdfEditorServiceContentPage)provider.CurrentPage;
            // The last used tools are listed once the stored history has been read.
            var listed = page.ViewModel.WhenAnyValue(v => v.AnnotationTools).FirstAsync(t => t?.Count() == 6).Timeout(TimeSpan.FromSeconds(5)).ToTask();
            provider.OnWillBeAddedToNavigationStack();
            ((IPageController)provider).SendAppearing();
            await listed;
            return (page, pdf, provider.GetService().EditAsync(new PdfDocumentEditingConfiguration.Builder { Title = "Plan", FilePath = pdf }.Build()));
        }

        /// <summary>
        /// Reads the buttons of one tool group from the bottom sheet: the sheet, its scroll view,
        /// the outer stack, the group's stack at the given index, then that stack's second child, a
        /// flex layout of image buttons. Group 0 is the last-used group.
        /// </summary>
        private static ImageButton[] ToolButtons(PdfEditorServiceContentPage page, int group) =>
            ((FlexLayout)((StackLayout)((StackLayout)((ScrollView)((BottomSheetView)page.FindByName("ToolbarBottomSheetView")).SheetContentView).Content).Children[group]).Children[1])
                .Children.Cast<ImageButton>().ToArray();

        [Fact]
        public async Task ThePdfEditorSavesTheOpenedFileAfterAToolIsChosen()
        {
            var (page, pdf, edited) = await OpenPdfEditor("[\"Ink\"]");

            var tool = ToolButtons(page, 0)[0];
            // Runs the first last-used tool with its own parameter; that tool is Ink, the only
            // entry in the stored history.
            tool.Command.Execute(tool.CommandParameter);
            var save = (Button)((NavigationPageToolbar)NavigationPage.GetTitleView(page)).RightToolbarViews[0];
            save.Command.Execute(null);

            Assert.Equal((AnnotationTool.Ink, AnnotationMode.Ink, ToolbarMode.AnnotationInProgress),
                (page.ViewModel.CurrentAnnotationTool.AnnotationTool, ((SfPdfViewer)page.FindByName("PdfViewer")).AnnotationMode, page.ViewModel.ToolbarMode));
            // Only a tool was chosen and nothing was applied, so the saved copy reads back as the
            // same text as the source.
            using (var saved = await edited.WaitAsync(TimeSpan.FromSeconds(5)))
                Assert.Equal(File.ReadAllText(pdf), File.ReadAllText(saved.FilePath));
        }

        [Fact]
        public async Task ThePdfEditorUndoesAndRedoesAnAppliedInkAndSavesItIntoTheFile()
        {
            var (page, pdf, edited) = await OpenPdfEditor("[\"Ink\"]");
            var tool = ToolButtons(page, 0)[0];
            tool.Command.Execute(tool.CommandParameter);
            ICommand apply = page.ViewModel.ApplyAnnotationCommand, undo = page.ViewModel.UndoCommand, redo = page.ViewModel.RedoCommand;

            apply.Execute(null);
            undo.Execute(null);
            // After one apply and one undo the undo stack is empty, so a second undo cannot run;
            // redo then restores the single step.
            Assert.False(undo.CanExecute(null));
            redo.Execute(null);
            Assert.True(undo.CanExecute(null));
            // A reactive command's Execute only builds its observable; Subscribe is what makes the
            // save run.
            page.ViewModel.SaveDocumentCommand.Execute().Subscribe();

            using (var saved = await edited.WaitAsync(TimeSpan.FromSeconds(5)))
                Assert.True(new FileInfo(saved.FilePath).Length > new FileInfo(pdf).Length);
        }

        [Fact]
        public async Task ThePdfEditorListsOnlyAllowedToolsCancelsOnBackAndFailsOnAMissingFile()
        {
            var (page, _, edited) = await OpenPdfEditor("[\"Popup\",\"ShapeLine\"]");

            // Popup is not an allowed tool, so the last used group holds the line alone.
            Assert.Equal(new[] { AnnotationTool.ShapeLine }, ToolButtons(page, 0).Select(b => ((PdfAnnotationTool)b.CommandParameter).AnnotationTool));
            page.SendBackButtonPressed();
            // Back cancels the pending edit; ThrowsAnyAsync also accepts a task-cancelled
            // exception, which derives from the operation-cancelled exception.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => edited);
            // A file path that does not exist makes the edit fail with a file-not-found error.
            await Assert.ThrowsAsync<FileNotFoundException>(() => page.EditAsync(new PdfDocumentEditingConfiguration.Builder { FilePath = "missing.pdf" }.Build()));
        }

        [Fact]
        public void TheCameraPageShowsItsControlsOverTheCameraView()
        {
            AppTests.StartApp();
            var page = new CameraServiceContentPage(Stub<IImageService>.Create().Object);
            // A camera view is set directly because this test never shows the page; toggling the
            // flash from its starting mode gives On.
            page.ViewModel.CameraView = new TalreRen.Forms.Controls.CameraView();

            var flash = ((Grid)page.FindByName("ControlsContainer")).Children.OfType<ImageButton>().First(b => b.Command == page.ViewModel.ToggleFlashCommand);
            flash.Command.Execute(null);

            Assert.Equal(CameraFlashMode.On, page.ViewModel.CameraView.FlashMode);
            Assert.Same(page.ViewModel.CancelCommand, ((ImageButton)((ContentView)page.FindByName("FloatingCancelButtonContainer")).Content).Command);
        }

        [Fact]
        public async Task TheCameraPageTakesAPictureOfItsViewAndSavesItToTheGallery()
        {
            var app = AppTests.StartApp();
            var page = new CameraServiceContentPage(Stub<IImageService>.Create().Object);
            await app.MainPage.Navigation.PushModalAsync(page);
            var taken = page.TakePictureAsync(new PhotoCaptureConfiguration.Builder { SaveToAlbum = true }.Build());
            // The camera view is assigned once the page is shown; the test waits up to five
            // seconds for it.
            var cameraView = await page.ViewModel.WhenAnyValue(v => v.CameraView).FirstAsync(v => v != null).Timeout(TimeSpan.FromSeconds(5));
            // Laying the view out at 40 by 30 sets the size of the captured picture, which the
            // decoded bitmap confirms.
            cameraView.Layout(new Rectangle(0, 0, 40, 30));

            page.ViewModel.TakePhotoCommand.Execute().Subscribe();

            using (var photo = await taken.WaitAsync(TimeSpan.FromSeconds(5)))
            using (var bitmap = SKBitmap.Decode(photo.GetStream()))
                Assert.Equal((40, 30, FileFormatType.Jpeg), (bitmap.Width, bitmap.Height, photo.FileFormatType));
            // The device's public pictures folder; any file written there in the last ten seconds
            // counts as the saved photo.
            var gallery = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).Path;
            Assert.Contains(Directory.GetFiles(gallery), f => File.GetLastWriteTimeUtc(f) > DateTime.UtcNow.AddSeconds(-10));
            // Once the picture is taken, the page is no longer on the modal stack.
            Assert.DoesNotContain(page, app.MainPage.Navigation.ModalStack);
        }
    }
}
