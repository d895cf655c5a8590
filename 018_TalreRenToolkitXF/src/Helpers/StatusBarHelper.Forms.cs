using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Helpers
{
    /// <summary>
    /// Stands in for the Android head's StatusBarHelper where there is no device status bar: the
    /// colour and style set are kept, and read back as the last ones set.
    /// </summary>
    static class StatusBarHelper
    {
        public static Color StatusBarColor { get; set; } = Color.Default;

        public static Behaviors.StatusBarStyle StatusBarStyle { get; set; } = Behaviors.StatusBarStyle.Default;
    }
}
