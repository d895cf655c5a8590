// Stands in for AndroidX.Core.Widget.TextViewCompat: the text view's own auto-size configuration.
namespace AndroidX.Core.Widget
{
    public static partial class TextViewCompat
    {
        public static void SetAutoSizeTextTypeUniformWithConfiguration(Android.Widget.TextView textView, int autoSizeMinTextSize, int autoSizeMaxTextSize, int autoSizeStepGranularity, int unit) =>
            textView.SetAutoSizeTextTypeUniformWithConfiguration(autoSizeMinTextSize, autoSizeMaxTextSize, autoSizeStepGranularity, unit);
    }
}
