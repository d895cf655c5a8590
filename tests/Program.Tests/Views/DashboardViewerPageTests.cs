using System.Linq;
using TalreRen.Forms.Controls.Menu;
using TalreRen.Forms.View.DashboardViewer;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Headless;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Program.Tests.Views
{
    [Collection(nameof(InputPopupTests))]
    public class DashboardViewerPageTests
    {
        [Fact]
        public void TheZoomButtonOpensItsPopupByCommand()
        {
            _ = new Xamarin.CommunityToolkit.Converters.VariableMultiValueConverter();
            Headless.Init();
            Application.Current = new Application();
            var forms = typeof(MenuPopupPage).Assembly;
            foreach (var name in new[] { "Theme.DarkTheme", "Colors", "Dimensions", "Fonts", "Styles" })
                using (var reader = new System.IO.StreamReader(forms.GetManifestResourceStream($"TalreRen.Forms.src.Resource.{name}.xaml")))
                    Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary().LoadFromXaml(reader.ReadToEnd()));

            var page = new DashboardViewerContentPage();

            var zoom = ((NavigationPageToolbar)NavigationPage.GetTitleView(page)).RightToolbarViews.OfType<ImageButton>().Single(b => b.Behaviors.OfType<ShowPopupOnClickBehavior>().Any());
            Assert.NotNull(zoom.Command);
        }
    }
}
