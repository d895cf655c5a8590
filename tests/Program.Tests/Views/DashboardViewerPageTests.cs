/*
 * Builds the dashboard viewer page and runs the command of the toolbar button that carries a
 * ShowPopupOnClickBehavior. The test then checks that the behavior's popup is on the shared popup
 * stack, and removes it afterwards.
 */
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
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
        public async Task TheZoomButtonOpensItsPopupByCommand()
        {
            AppTests.StartApp();

            var page = new DashboardViewerContentPage();

            // Picks the one right-hand toolbar ImageButton with a ShowPopupOnClickBehavior; Single
            // fails on none or more than one.
            var zoom = ((NavigationPageToolbar)NavigationPage.GetTitleView(page)).RightToolbarViews.OfType<ImageButton>().Single(b => b.Behaviors.OfType<ShowPopupOnClickBehavior>().Any());
            var popup = zoom.Behaviors.OfType<ShowPopupOnClickBehavior>().Single().PopupPage;
            // Runs the button's command directly, standing in for a tap.
            zoom.Command.Execute(null);

            Assert.Contains(popup, PopupNavigation.Instance.PopupStack);
            // Removed again so the process-wide popup stack is left empty for the tests after it.
            await PopupNavigation.Instance.RemovePageAsync(popup);
        }
    }
}
