// Stands in for Android.Widget.TextView (the Forms platform's pieces): the ellipsis and the auto-size configuration
// set are kept.
using Android.Text;

namespace Android.Widget
{
    public partial class TextView
    {
        public TextUtils.TruncateAt Ellipsize { get; set; }

        /// <summary>
        /// The auto-size configuration set (minimum, maximum, step, unit), or null while the text does not size
        /// itself.
        /// </summary>
        public int[] AutoSizeTextConfiguration { get; private set; }

        public void SetAutoSizeTextTypeUniformWithConfiguration(int autoSizeMinTextSize, int autoSizeMaxTextSize, int autoSizeStepGranularity, int unit) =>
            AutoSizeTextConfiguration = new[] { autoSizeMinTextSize, autoSizeMaxTextSize, autoSizeStepGranularity, unit };
    }
}
