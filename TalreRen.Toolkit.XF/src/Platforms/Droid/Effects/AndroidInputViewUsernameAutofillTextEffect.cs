/*
 * Adds the "username" autofill hint to an Android TextView, keeping any hints it already has, and
 * puts the earlier hints back on detach. Both steps do nothing below Android 8.0 (API 26), where
 * the autofill hint API first appears.
 */
using System.Linq;
using Android.OS;
using Android.Widget;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidInputViewUsernameAutofillTextEffect : PlatformEffect
    {
        private string[] _originalAutofillHints;

        protected override void OnAttached()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            if (!(Control is TextView textView))
            {
                return;
            }

            // A view with no hints returns null, so an empty array stands in, and restoring it
            // clears the added hint.
            _originalAutofillHints = textView.GetAutofillHints() ?? new string[0];
            textView.SetAutofillHints(_originalAutofillHints.Append("username").ToArray());
        }

        protected override void OnDetached()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            if (!(Control is TextView textView))
            {
                return;
            }

            textView.SetAutofillHints(_originalAutofillHints);
        }
    }
}
