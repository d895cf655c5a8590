using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Told when a tooltip is shown and dismissed.
    /// </summary>
    public interface ITooltipEventListener
    {
        void OnTooltipShown(Element element);

        void OnTooltipDismissed(Element element);
    }
}
