// Stands in for Rg.Plugins.Popup's Android entry point: the popups show through the Forms platform as pages of
// their own, and the back button closes the top one.
using System;
using System.Linq;
using Android.Content;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static Context Context { get; private set; }

        public static void Init(Context context) => Context = context;

        /// <summary>
        /// The top popup handles the back press (closing unless it keeps it); with none shown the back press goes
        /// on to the given action.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }

            if (!popup.SendBackButtonPressed())
            {
                PopupNavigation.Instance.RemovePageAsync(popup);
            }

            return true;
        }
    }
}
