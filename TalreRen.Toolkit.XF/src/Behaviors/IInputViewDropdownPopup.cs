/*
 * Contract for a popup that is handed an input view and a dropdown view and reports its animation
 * events.
 */
using System;

using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public interface IInputViewDropdownPopup
    {
        event EventHandler AppearingAnimationEnded;
        event EventHandler DisappearingAnimationBegined;

        void SetViews(View inputView, View dropdownView);
    }
}
