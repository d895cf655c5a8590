/*
 * A Material TextInputEditText that, after its normal focus handling, also reports every focus
 * change to the listener held in UnmanagedOnFocusChangeListener, separate from the view's standard
 * focus listener.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Views.EditText
{
    public class TextInputEditTextWithUnmanagedOnFocusChangeListener : Google.Android.Material.TextField.TextInputEditText, IViewWithUnmanagedOnFocusChangeListener
    {
        public TextInputEditTextWithUnmanagedOnFocusChangeListener(Context context) : base(context)
        {
        }

        public IOnFocusChangeListener UnmanagedOnFocusChangeListener { get; set; }

        protected override void OnFocusChanged(bool gainFocus, [GeneratedEnum] FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
            // Reports HasFocus as it stands after the base has handled the change, not the
            // gainFocus argument. Nothing is reported while the property is null.
            UnmanagedOnFocusChangeListener?.OnFocusChange(this, HasFocus);
        }
    }
}
