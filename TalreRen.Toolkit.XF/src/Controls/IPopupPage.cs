using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Popup page whose content can be placed through a margin.
    /// </summary>
    public interface IPopupPage
    {
        Thickness PopupContentMargin { get; set; }
    }
}
