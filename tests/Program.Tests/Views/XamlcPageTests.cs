/*
 * Builds views in code over the app's resources and checks what their XAML wires up: a hosted view
 * placed beside a bottom sheet, a toolbar back button styled from the app dictionaries, and a
 * picker's selection passed on to its command.
 */
using System.Linq;
using TalreRen.Forms;
using TalreRen.Forms.Controls.History;
using TalreRen.Forms.View.Diagnostic;
using TalreRen.Forms.View.Picker;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xunit;

namespace Program.Tests.Views
{
    /// <summary>
    /// Views whose XAML XamlC now compiles, made over the App's resources.
    /// </summary>
    [Collection(nameof(InputPopupTests))]
    public class XamlcPageTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the app is started before every test.
        /// </summary>
        public XamlcPageTests()
        {
            AppTests.StartApp();
        }

        [Fact]
        public void AggregatedHistoryShowsTheViewItHostsBesideItsBottomSheet()
        {
            var history = new Label();

            var view = new AggregatedHistoryContentView { HistoryContentView = history };

            // The content root is a Grid holding exactly one bottom sheet layout, and that
            // layout's content is the view handed in.
            Assert.Same(history, ((Grid)view.Content).Children.OfType<LayoutWithBottomSheetView>().Single().LayoutContent);
        }

        [Fact]
        public void APageBuiltInCodeTakesItsStylesFromTheAppsMergedDictionaries()
        {
            var page = new DiagnosticRunnerContentPage();

            var back = ((NavigationPageToolbar)NavigationPage.GetTitleView(page)).LeftToolbarViews.OfType<ImageButton>().Single();
            // The style must be the same instance, not an equal copy, which shows it came from the
            // app's merged dictionaries.
            Assert.Same(Application.Current.Resources.Get("NavigationPageToolbarBackButtonImageButtonStyle"), back.Style);
        }

        [Fact]
        public void APickerRunsItsSelectCommandWithTheSelectedItem()
        {
            object selected = null;
            var picker = new PickerContentView { ItemsSource = new[] { "a", "b" }, SelectValueCommand = new Command(o => selected = o) };

            // Selecting an item in the inner collection view, found by its XAML name, should run
            // the command with that item.
            picker.FindByName<CollectionView>("CollectionView").SelectedItem = "b";

            Assert.Equal("b", selected);
        }
    }
}
