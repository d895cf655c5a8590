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
            AppTests.StartApp();

            var page = new DashboardViewerContentPage();

            var zoom = ((NavigationPageToolbar)NavigationPage.GetTitleView(page)).RightToolbarViews.OfType<ImageButton>().Single(b => b.Behaviors.OfType<ShowPopupOnClickBehavior>().Any());
            Assert.NotNull(zoom.Command);
        }
    }
}
