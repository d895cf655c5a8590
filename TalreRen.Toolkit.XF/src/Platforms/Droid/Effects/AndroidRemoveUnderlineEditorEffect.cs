/*
 * Removes the underline from an Android text field by clearing the background of the EditText, or
 * of the EditText inside a TextInputLayout. The default EditText background is what draws the
 * underline. Detach leaves the background cleared.
 */
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using AndroidView = Android.Views.View;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidRemoveUnderlineEditorEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            var view = Control ?? Container;
            if (view is EditText editText)
            {
                editText.Background = null;
            }
            else if (view is Google.Android.Material.TextField.TextInputLayout textInputLayout)
            {
                textInputLayout.EditText.Background = null;
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
