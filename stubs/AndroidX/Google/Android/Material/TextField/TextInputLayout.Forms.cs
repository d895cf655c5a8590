// Stands in for Google.Android.Material.TextField.TextInputLayout (the Forms platform's pieces): the box, stroke,
// hint, helper text and start and end icons set on it are kept. Nothing is drawn.
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Google.Android.Material.TextField
{
    public partial class TextInputLayout
    {
        public const int BoxBackgroundNone = 0;

        public const int BoxBackgroundFilled = 1;

        public const int BoxBackgroundOutline = 2;

        public const int EndIconNone = 0;

        public const int EndIconClearText = 2;

        public int BoxBackgroundMode { get; set; }

        public global::Android.Graphics.Color BoxBackgroundColor { get; set; }

        public float[] BoxCornerRadii { get; private set; }

        public ColorStateList BoxStrokeColorStateList { get; private set; }

        public int BoxStrokeWidth { get; set; }

        public ColorStateList HintTextColor { get; set; }

        public ColorStateList DefaultHintTextColor { get; set; }

        public bool HelperTextEnabled { get; set; }

        public ColorStateList HelperTextColor { get; private set; }

        /// <summary>
        /// Only the number is stored here, where Material also installs that mode's icon and
        /// behaviour, such as clear text emptying the field.
        /// </summary>
        public int EndIconMode { get; set; }

        public bool EndIconVisible { get; set; }

        public Drawable EndIconDrawable { get; set; }

        public ColorStateList EndIconTintList { get; private set; }

        public bool ExpandedHintEnabled { get; set; } = true;

        public string SuffixText
        {
            get => SuffixTextView.Text;
            set => SuffixTextView.Text = value;
        }

        public ColorStateList SuffixTextColor { get; set; }

        private global::Android.Widget.TextView _suffixTextView;

        public global::Android.Widget.TextView SuffixTextView => _suffixTextView ??= new global::Android.Widget.TextView(Context);

        public bool StartIconVisible { get; set; }

        public Drawable StartIconDrawable { get; set; }

        public ColorStateList StartIconTintList { get; private set; }

        public void SetBoxCornerRadii(float boxCornerRadiusTopStart, float boxCornerRadiusTopEnd, float boxCornerRadiusBottomStart, float boxCornerRadiusBottomEnd) =>
            BoxCornerRadii = new[] { boxCornerRadiusTopStart, boxCornerRadiusTopEnd, boxCornerRadiusBottomStart, boxCornerRadiusBottomEnd };

        public void SetBoxStrokeColorStateList(ColorStateList boxStrokeColorStateList) => BoxStrokeColorStateList = boxStrokeColorStateList;

        public void SetHelperTextColor(ColorStateList helperTextColors) => HelperTextColor = helperTextColors;

        public void SetEndIconTintList(ColorStateList endIconTintList) => EndIconTintList = endIconTintList;

        public void SetStartIconTintList(ColorStateList startIconTintList) => StartIconTintList = startIconTintList;
    }
}
