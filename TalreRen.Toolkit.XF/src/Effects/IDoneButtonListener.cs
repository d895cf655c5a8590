using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Told when the Done button above the keyboard is pressed.
    /// </summary>
    public interface IDoneButtonListener
    {
        /// <returns><c>true</c> when the press was handled.</returns>
        bool OnDoneButtonPressed(Element sender);
    }
}
