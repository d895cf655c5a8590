/*
 * Popup base page that answers background taps with false and marks each back-button press as
 * handled, so default back navigation doesn't happen.
 */
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.Controls.Overlay
{
    public class BasePopupOverlay : BasePopupPage
    {
        public BasePopupOverlay()
        {
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
