/*
 * Applies a maximum line count and line-break mode to a native Android Button. Each value defaults
 * when unset: unlimited lines (int.MaxValue) and NoWrap. Other view types and a missing effect are
 * ignored, and detach leaves the button's settings as they are.
 */
using Android.Widget;
using System.Linq;
using AndroidView = Android.Views.View;
using LineBreakModeButtonEffect = TalreRen.Toolkit.XF.Effects.LineBreakModeButtonEffect;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions.View;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidLineBreakModeButtonEffect : PlatformEffect
    {
        private AndroidView View => Control ?? Container;

        private LineBreakModeButtonEffect Effect =>
            Element.Effects.FirstOrDefault(e => e is LineBreakModeButtonEffect) as LineBreakModeButtonEffect;

        protected override void OnAttached()
        {
            var effect = Effect;
            if (View is Button button && effect is not null)
            {
                ((TextView)button).SetLineBreakMode(effect.MaxLines ?? int.MaxValue,
                    effect.LineBreakMode ?? Xamarin.Forms.LineBreakMode.NoWrap);
            }
        }

        protected override void OnDetached()
        {

        }
    }
}
