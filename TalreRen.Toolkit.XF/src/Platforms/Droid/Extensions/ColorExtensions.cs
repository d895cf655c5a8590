/*
 * Builds Android ColorStateList objects from Xamarin.Forms colors. The two short overloads forward
 * to the optional-argument ColorsToStateList, which adds one state/color pair for each color it is
 * given, in a fixed order, and always ends with an empty-state fallback pair. Android uses the
 * first pair whose state spec matches the view, so that order decides which color wins.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// If the Android.Content.Res.ColorStateList has only one color, apply this color to all states.
        /// </summary>
        public static ColorStateList ToStateList(this Color color)
        {
            // Only the fallback pair is created, and its state spec is empty.
            return ColorsToStateList(fallbackColor: color);
        }

        public static ColorStateList ColorsToStateList(this Color focusedColor, Color unfocusedColor)
        {
            // The unfocused color is also the fallback. For example, Red and Gray give
            // [focused]→Red, [not focused]→Gray, []→Gray.
            return ColorsToStateList(focusedColor: focusedColor, unfocusedColor: unfocusedColor, fallbackColor: unfocusedColor);
        }

        public static ColorStateList ColorsToStateList(Color? focusedColor = null, Color? unfocusedColor = null, Color? disabledColor = null, Color? fallbackColor = null)
        {
            // orders the statesColors being set cooresponds to statesCodes
            // ordering affects the final chosen color state
            var statesColors = new List<(int[] statesCode, int color)>();

            // Focused is added first, so a view that is focused and also disabled gets
            // focusedColor, not disabledColor.
            if (focusedColor != null)
                statesColors.Add((statesCode: new[] { global::Android.Resource.Attribute.StateFocused }, color: focusedColor.Value.ToAndroid()));

            if (disabledColor != null)
                statesColors.Add((statesCode: new[] { -global::Android.Resource.Attribute.StateEnabled }, color: disabledColor.Value.ToAndroid()));

            if (unfocusedColor != null)
                statesColors.Add((statesCode: new[] { -global::Android.Resource.Attribute.StateFocused }, color: unfocusedColor.Value.ToAndroid()));

            // An empty state spec matches every view, so this pair must stay last or it would hide
            // the pairs after it. When no fallback is given, Color.Default is converted.
            statesColors.Add((statesCode: new int[0], color: (fallbackColor ?? Color.Default).ToAndroid()));

            // The tuples are split into two parallel arrays: states[i] pairs with colors[i], which
            // is the form the ColorStateList constructor expects.
            return new ColorStateList(statesColors.Select(x => x.statesCode).ToArray(), statesColors.Select(x => x.color).ToArray());
        }
    }
}
