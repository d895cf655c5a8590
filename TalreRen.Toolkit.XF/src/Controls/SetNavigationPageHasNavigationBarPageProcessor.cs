/*
 * Sets the NavigationPage.HasNavigationBar attached value on any non-null page to HasNavigation,
 * which defaults to false.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class SetNavigationPageHasNavigationBarPageProcessor : IPageProcessor {
        public bool HasNavigation { get; set; }

        public void Process(Page page) {
            if (page == null) {
                return;
            }

            NavigationPage.SetHasNavigationBar(page, this.HasNavigation);
        }
    }
}
