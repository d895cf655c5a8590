/*
 * Adds suffix text, such as a unit label, to a Material TextInputLayout, taking the text, its
 * color and an optional click command from InputViewTextSuffixEffect. Attach only acts when the
 * native control is a TextInputLayout. It disables the expanded hint, saving the earlier setting
 * so detach can restore it and clear the suffix.
 */
using System.Linq;
using Android.Views;
using Android.Widget;
using Google.Android.Material.TextField;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions;
using TalreRen.Toolkit.XF.Platforms.Droid.Helpers;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidInputViewTextSuffixEffect : PlatformEffect
    {
        /// <summary>
        /// Holds the layout's setting from before attach, for OnDetached to restore.
        /// </summary>
        private bool _originalExpandedHintEnabled;

        private InputViewTextSuffixEffect Effect =>
            Element.Effects.FirstOrDefault(e => e is InputViewTextSuffixEffect) as InputViewTextSuffixEffect;

        protected override void OnAttached()
        {
            if (!(Control is TextInputLayout textInputLayout))
            {
                return;
            }

            var effect = Effect;

            _originalExpandedHintEnabled = textInputLayout.ExpandedHintEnabled;
            // With the expanded hint off, the hint stays in its collapsed floating position and
            // does not sit inside the field next to the suffix.
            textInputLayout.ExpandedHintEnabled = false;
            textInputLayout.SuffixText = effect.Text;
            textInputLayout.SuffixTextColor = effect.TextColor.ToStateList();
            // Stretches the suffix view across the layout's width and centers it vertically.
            textInputLayout.SuffixTextView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Gravity = GravityFlags.CenterVertical};
            if (effect.OnSuffixClickedCommand is { } onSuffixClickedCommand)
            {
                textInputLayout.SuffixTextView.SetOnClickListener(new LambdaOnClickListener(_ =>
                {
                    // The command runs only when CanExecute(null) allows it; null is passed as the
                    // parameter for both calls.
                    if (onSuffixClickedCommand.CanExecute(null))
                    {
                        onSuffixClickedCommand.Execute(null);
                    }
                }));
            }
        }

        protected override void OnDetached()
        {
            if (!(Control is TextInputLayout textInputLayout))
            {
                return;
            }

            textInputLayout.SuffixText = string.Empty;
            textInputLayout.ExpandedHintEnabled = _originalExpandedHintEnabled;
        }
    }
}
