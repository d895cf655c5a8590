/*
 * Switches the Android text field behind an input view to the keyboard type chosen by
 * InputViewCustomKeyboardEffect. The field is the native control, or the EditText inside a
 * TextInputLayout. Its original input type is saved on attach and restored on detach. Only the
 * Number choice changes anything.
 */
using Android.Text;
using Android.Widget;
using Google.Android.Material.TextField;
using TalreRen.Toolkit.XF.Effects;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class AndroidInputViewCustomKeyboardEffect : PlatformEffect
    {
        /// <summary>
        /// Saved in OnAttached and written back in OnDetached.
        /// </summary>
        private InputTypes _originalInputTypes;
        private InputViewCustomKeyboardEffect Effect => Element.Effects.FirstOrDefault(e => e is InputViewCustomKeyboardEffect) as InputViewCustomKeyboardEffect;

        protected override void OnAttached()
        {
            var view = Control ?? Container;
            var textView = view as TextView;
            // Material text input layouts wrap the real EditText, which is the field whose input
            // type matters.
            if (view is TextInputLayout textInputLayout)
            {
                textView = textInputLayout.EditText;
            }
            
            if (textView == default) return;

            _originalInputTypes = textView.InputType;

            // When the keyboard value has no mapping, the field keeps its existing input type.
            if (TryConvert(Effect.Keyboard, out var inputTypes))
            {
                textView.InputType = inputTypes;
            }
        }

        protected override void OnDetached()
        {
            var view = Control ?? Container;
            var textView = view as TextView;
            if (view is TextInputLayout textInputLayout)
            {
                textView = textInputLayout.EditText;
            }
            
            if (textView == default) return;
            textView.InputType = _originalInputTypes;
        }

        private static bool TryConvert(CustomKeyboard customKeyboard, out InputTypes inputTypes)
        {
            inputTypes = InputTypes.Null;
            switch (customKeyboard)
            {
                case CustomKeyboard.Number:
                    // This keyboard type accepts signed decimal numbers, for example -12.5.
                    inputTypes = InputTypes.ClassNumber |
                        InputTypes.NumberVariationNormal |
                        InputTypes.NumberFlagSigned |
                        InputTypes.NumberFlagDecimal;
                    return true;
                default:
                    return false;
            }
        }
    }
}
