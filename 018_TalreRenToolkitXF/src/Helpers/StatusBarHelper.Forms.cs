using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Helpers
{
    /// <summary>
    /// Stands in for the Android head's StatusBarHelper where no window exists: it keeps the last
    /// colour and style applied.
    /// </summary>
    static class StatusBarHelper
    {
        public static Color StatusBarColor { get; set; } = Color.Default;

        public static Behaviors.StatusBarStyle StatusBarStyle { get; set; } = Behaviors.StatusBarStyle.Default;
    }
}
