using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Told when a keyboard key is pressed in an input view.
    /// </summary>
    public interface IKeyboardKeyPressedListener
    {
        /// <returns><c>true</c> when the key was handled.</returns>
        bool OnKeyPressed(Element sender, Key key);
    }
}
