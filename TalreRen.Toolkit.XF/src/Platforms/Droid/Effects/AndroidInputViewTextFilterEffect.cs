/*
 * Restricts the characters a user can type into an Android text field, using allowed and forbidden
 * sets taken from the shared InputViewTextFilterEffect. OnAttached saves the field's existing
 * input filters and replaces them all with a single AllowedCharInputFilter. OnDetached puts the
 * saved filters back. A TextInputLayout is handled through its inner EditText.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Text;
using Java.Lang;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AndroidView = Android.Views.View;
using TextView = Android.Widget.TextView;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidInputViewTextFilterEffect : PlatformEffect
    {
        /// <summary>
        /// Captured on attach so detach can restore exactly the filters the field had before.
        /// </summary>
        private IInputFilter[] _originalFilters;

        private InputViewTextFilterEffect Effect => Element.Effects.FirstOrDefault(e => e is InputViewTextFilterEffect) as InputViewTextFilterEffect;

        protected override void OnAttached()
        {
            AndroidView view = Control ?? Container;
            var textView = view as TextView;
            if (view is Google.Android.Material.TextField.TextInputLayout textInputLayout)
            {
                textView = textInputLayout.EditText;
            }

            if (textView == null)
            {
                return;
            }

            var effect = Effect;

            _originalFilters = textView.GetFilters();
            // SetFilters replaces the whole array, so while the effect is attached any earlier
            // filters (such as a length limit) do not apply.
            textView.SetFilters(new IInputFilter[] { new AllowedCharInputFilter(effect.AllowedChars, effect.ForbiddenChars) });
        }

        protected override void OnDetached()
        {
            AndroidView view = Control ?? Container;
            var textView = view as TextView;
            if (view is Google.Android.Material.TextField.TextInputLayout textInputLayout)
            {
                textView = textInputLayout.EditText;
            }

            if (textView == null)
            {
                return;
            }

            textView.SetFilters(_originalFilters);
        }

        public class AllowedCharInputFilter : Object, IInputFilter
        {
            private readonly HashSet<char> _allowedChars;
            private readonly HashSet<char> _forbiddenChars;

            /// <summary>
            /// Null sequences become empty sets, and an empty set means that rule is not applied.
            /// </summary>
            public AllowedCharInputFilter(IEnumerable<char> allowedChars, IEnumerable<char> forbiddenChars)
            {
                _allowedChars = new HashSet<char>(allowedChars ?? Enumerable.Empty<char>());
                _forbiddenChars = new HashSet<char>(forbiddenChars ?? Enumerable.Empty<char>());
            }

            public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest,
                int dstart, int dend)
            {
                // A character is kept only if it passes both rules. It must be in the allowed set
                // when that set is non-empty, and it must not be in the forbidden set. With
                // allowed "0123456789" and nothing forbidden, typed "a1b2" becomes "12".
                var filtered = new String(source.Where(c =>
                {
                    if (_allowedChars.Any() && !_allowedChars.Contains(c))
                    {
                        return false;
                    }

                    if (_forbiddenChars.Any() && _forbiddenChars.Contains(c))
                    {
                        return false;
                    }

                    return true;
                }).ToArray());

                // Returning null tells Android to accept the original text unchanged. A shorter
                // result replaces the inserted text.
                return (source.Length() == filtered.Length()) ? null : filtered;
            }
        }
    }
}
