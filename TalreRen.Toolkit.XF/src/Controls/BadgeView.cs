/*
 * A community toolkit badge view that skips binding-context propagation until both its content and
 * a binding context are non-null.
 */
using Xamarin.CommunityToolkit.UI.Views;

namespace TalreRen.Toolkit.XF.Controls
{
    public class BadgeView : Xamarin.CommunityToolkit.UI.Views.BadgeView
    {
        protected override void OnBindingContextChanged()
        {
            if (Content == null || BindingContext == null)
            {
                return;
            }

            base.OnBindingContextChanged();
        }
    }
}
