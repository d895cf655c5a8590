// Stands in for Google.Android.Material.TextField's TextInputLayout and TextInputEditText: a layout around the edit
// text it holds.
using Android.Content;

namespace Google.Android.Material.TextField
{
    public partial class TextInputLayout : global::Android.Widget.LinearLayout
    {
        public TextInputLayout(Context context)
            : base(context)
        {
        }

        public global::Android.Widget.EditText EditText { get; private set; }

        public override void AddView(global::Android.Views.View child, int index)
        {
            base.AddView(child, index);
            if (child is global::Android.Widget.EditText editText)
            {
                EditText = editText;
            }
        }
    }

    public partial class TextInputEditText : global::Android.Widget.EditText
    {
        public TextInputEditText(Context context)
            : base(context)
        {
        }
    }
}
