/*
 * Applies Insets as the SafeAreaInsetEffect value on a NavigationPage; any other page, or null, is
 * left untouched.
 */
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls {
    public class SetNavigationPageSafeAreaInsetEffectPageProcessor : IPageProcessor {
        public SafeAreaInsets Insets { get; set; }

        public void Process(Page page) {
            if (!(page is NavigationPage navigationPage))
                return;

            SafeAreaInsetEffect.SetInsets(navigationPage, this.Insets);
        }
    }
}
