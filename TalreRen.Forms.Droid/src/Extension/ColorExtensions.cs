/*
 * Converts Xamarin.Forms colors into Android ColorStateList objects, either one color for every
 * state or a focused and unfocused pair.
 */
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using StateList = Android.Content.Res.ColorStateList;

namespace TalreRen.Forms.Droid.Extension
{
    public static class ColorExtensions
    {
        public static StateList ToStateList(this Xamarin.Forms.Color color)
        {
            return new StateList(
                new[] { new int[0] },
                new[] { (int)color.ToAndroid() });
        }

        public static StateList ColorsToStateList(this Xamarin.Forms.Color focusedColor, Xamarin.Forms.Color unfocusedColor)
        {
            // Android takes the first state set that matches, and the empty set matches every
            // state. So the focused entry must come first. If the order were swapped, the
            // unfocused color would always win.
            return new StateList(
                new[]
                {
                    new[] { global::Android.Resource.Attribute.StateFocused },
                    new int[0]
                },
                new[]
                {
                    (int)focusedColor.ToAndroid(),
                    (int)unfocusedColor.ToAndroid()
                });
        }
    }
}
