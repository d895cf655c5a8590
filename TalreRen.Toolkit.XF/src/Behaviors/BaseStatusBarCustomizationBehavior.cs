using TalreRen.Toolkit.XF.Helpers;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// A base class for customizing the status bar.
    /// </summary>
    public abstract class BaseStatusBarCustomizationBehavior<TElement> : BaseBehavior<TElement> where TElement : Element
    {
        /// <summary>
        /// Called when updating the status bar.
        /// </summary>
        /// <param name="color">If not <c>null</c>, indicates the new color to apply.</param>
        /// <param name="statusBarStyle">If not <c>null</c>, indicates the new style to apply.</param>
        protected void UpdateStatusBar(Color? color, StatusBarStyle? statusBarStyle)
        {
            // Values are ignored while detached, so a late dispatched update cannot change the
            // status bar after the page is gone.
            if (!IsAttached || View == null)
            {
                return;
            }

            // A null argument leaves that setting on the status bar as it is.
            if (color.HasValue)
            {
                StatusBarHelper.StatusBarColor = color.Value;
            }

            if (statusBarStyle.HasValue)
            {
                StatusBarHelper.StatusBarStyle = statusBarStyle.Value;
            }
        }
    }
}
