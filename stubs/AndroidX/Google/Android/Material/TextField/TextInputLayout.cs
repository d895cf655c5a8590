// Stands in for Material's text fields: TextInputLayout keeps its hint, helper text and error; TextInputEditText is
// an EditText.
using Android.Content;

namespace Google.Android.Material.TextField
{
    public partial class TextInputLayout : global::Android.Widget.LinearLayout
    {
        public TextInputLayout(Context context)
            : base(context)
        {
        }

        public TextInputLayout(Context context, global::Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }

        public string Hint { get; set; }

        /// <summary>
        /// Setting HelperText leaves HelperTextEnabled as it is, where Material turns helper text
        /// on when the text is not empty.
        /// </summary>
        public string HelperText { get; set; }

        /// <summary>
        /// Setting Error leaves ErrorEnabled as it is, where Material turns errors on when the
        /// message is not empty.
        /// </summary>
        public string Error { get; set; }

        public bool ErrorEnabled { get; set; }

        public global::Android.Widget.EditText EditText
        {
            get
            {
                for (var i = 0; i < ChildCount; i++)
                {
                    if (GetChildAt(i) is global::Android.Widget.EditText editText)
                    {
                        return editText;
                    }
                }
                return null;
            }
        }
    }

    public partial class TextInputEditText : global::Android.Widget.EditText
    {
        public TextInputEditText(Context context)
            : base(context)
        {
        }

        public TextInputEditText(Context context, global::Android.Util.IAttributeSet attrs)
            : base(context)
        {
        }
    }
}
