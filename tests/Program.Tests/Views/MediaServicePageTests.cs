using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Media;
using ApplicationService.File;
using Common.Contract.Storage;
using Program.Tests.Common;
using Program.Tests.Presentation.ViewModel;
using Syncfusion.SfPdfViewer.XForms;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.Implementation.ApplicationService.Media;
using TalreRen.Forms.Implementation.ApplicationService.Media.PdfEditor;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Program.Tests.Views
{
    /// <summary>
    /// The camera and PDF editor pages the app resolves as services, built as their registrations build them.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class MediaServicePageTests
    {
        private static void StartForms()
        {
            _ = new Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter();
            Headless.Init();
            Application.Current = new Application();
            foreach (var name in new[] { "Colors", "Dimensions", "Fonts", "Styles" })
                using (var reader = new StreamReader(typeof(MenuPopupPage).Assembly.GetManifestResourceStream($"TalreRen.Forms.src.Resource.{name}.xaml")))
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary().LoadFromXaml(reader.ReadToEnd()));
        }

        [Fact]
        public async Task ThePdfEditorSavesTheOpenedFileAfterAToolIsChosen()
        {
            StartForms();
            var files = new FileService(Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid().ToString()));
            var pdf = Path.Combine(files.RootDirectory, "plan.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            var provider = new NavigationPageServiceProvider<PdfEditorServiceContentPage, IPdfEditorService>(new PdfEditorServiceContentPage(
                new RecordingLogger(), files, new PdfEditorServiceDelegate(Stub<IStorageService<string, string>>.Create().Object)));
            provider.OnWillBeAddedToNavigationStack();
            ((IPageController)provider).SendAppearing();
            var page = (PdfEditorServiceContentPage)provider.CurrentPage;

            var edited = provider.GetService().EditAsync(new PdfDocumentEditingConfiguration.Builder { Title = "Plan", FilePath = pdf }.Build());
            var sheet = (BottomSheetView)page.FindByName("ToolbarBottomSheetView");
            var groups = (StackLayout)((ScrollView)sheet.SheetContentView).Content;
            var tool = (ImageButton)((FlexLayout)((StackLayout)groups.Children[0]).Children[1]).Children[0];
            tool.Command.Execute(tool.CommandParameter);
            var save = (Button)((NavigationPageToolbar)NavigationPage.GetTitleView(page)).RightToolbarViews[0];
            save.Command.Execute(null);

            Assert.Equal((AnnotationTool.Ink, AnnotationMode.Ink, ToolbarMode.AnnotationInProgress),
                (page.ViewModel.CurrentAnnotationTool.AnnotationTool, ((SfPdfViewer)page.FindByName("PdfViewer")).AnnotationMode, page.ViewModel.ToolbarMode));
            using (var saved = await edited.WaitAsync(TimeSpan.FromSeconds(5)))
                Assert.Equal(File.ReadAllText(pdf), File.ReadAllText(saved.FilePath));
        }

        [Fact]
        public void TheCameraPageShowsItsControlsOverTheCameraView()
        {
            StartForms();
            var page = new CameraServiceContentPage(Stub<IImageService>.Create().Object);
            page.ViewModel.CameraView = new TalreRen.Forms.Controls.CameraView();

            var flash = ((Grid)page.FindByName("ControlsContainer")).Children.OfType<ImageButton>().First(b => b.Command == page.ViewModel.ToggleFlashCommand);
            flash.Command.Execute(null);

            Assert.Equal(CameraFlashMode.On, page.ViewModel.CameraView.FlashMode);
            Assert.Same(page.ViewModel.CancelCommand, ((ImageButton)((ContentView)page.FindByName("FloatingCancelButtonContainer")).Content).Command);
        }
    }
}
