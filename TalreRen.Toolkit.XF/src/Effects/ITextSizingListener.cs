using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Told the measured size of a label's text when it changes.
    /// </summary>
    public interface ITextSizingListener
    {
        void OnTextSizeChanged(Element sender, Size measuredSize);
    }
}
