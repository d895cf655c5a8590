/*
 * Gives a Forms element a native Android shadow, using the values stored by ShadowEffect. Update
 * reads radius, opacity, color, offsets and corner radius. A plain TextView gets a text shadow
 * layer; any other view gets an elevation and a rounded outline shifted by the offset.
 * OnElementPropertyChanged reruns Update when a shadow, size, background or corner property
 * changes, and OnDetached sets the elevation back to zero. Calls on a native view that may already
 * be disposed catch ObjectDisposedException and stop.
 */
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TalreRen.Toolkit.XF.Effects;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    public class AndroidShadowEffect : PlatformEffect
    {
        private const float _defaultRadius = 10;
        private const float _defaultOpacity = 1.0f;

        /// <summary>
        /// The renderer's control when it has one, otherwise its container.
        /// </summary>
        private Android.Views.View View => Control ?? Container;
        protected override void OnAttached()
            => Update();

        protected override void OnDetached()
        {
            if (View == null)
                return;

            try
            {
                View.Elevation = 0;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            if (View == null)
                return;

            switch (args.PropertyName)
            {
                // The shadow values are matched by plain name strings. Width and Height are
                // included because the outline depends on the view's size.
                case "Radius":
                case "Opacity":
                case "OffsetX":
                case "OffsetY":
                case "Color":
                case nameof(VisualElement.Width):
                case nameof(VisualElement.Height):
                case nameof(VisualElement.BackgroundColor):
                case nameof(IBorderElement.CornerRadius):
                    try
                    {
                        // Invalidate runs before Update, so the view redraws after the new shadow
                        // values are applied.
                        View.Invalidate();
                        Update();
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    break;
            }
        }

        private void Update()
        {
            // Elevation and outlines need API 21 or later; older devices get no shadow at all.
            if (View == null || (int)Build.VERSION.SdkInt < 21)
                return;

            var radius = (float)ShadowEffect.GetRadius(Element);
            // A negative radius means unset and falls back to 10; opacity does the same with 1.0.
            if (radius < 0)
                radius = _defaultRadius;

            var opacity = ShadowEffect.GetOpacity(Element);
            if (opacity < 0)
                opacity = _defaultOpacity;

            var color = ShadowEffect.GetColor(Element);
            // Opacity scales the color's alpha. Example: opacity 0.5 on a fully opaque color gives
            // alpha 0.5. A Default color is left unscaled.
            if (!color.IsDefault)
                color = color.MultiplyAlpha(opacity);

            var androidColor = color.ToAndroid();
            var offsetX = (float)ShadowEffect.GetOffsetX(Element);
            var offsetY = (float)ShadowEffect.GetOffsetY(Element);
            var cornerRadius = (Element as IBorderElement)?.CornerRadius ?? 0;

            try
            {
                if (View is Android.Widget.Button button)
                {
                    // Clearing the animator stops the button's pressed-state animation from
                    // overriding the elevation set below.
                    button.StateListAnimator = null;
                }
                else if (!(View is EditText) && View is TextView textView)
                {
                    // EditText is excluded because it is also a TextView. Other text views get a
                    // shadow behind the glyphs instead of an elevation, with the radius and
                    // offsets passed in unconverted, and the method returns early.
                    textView.SetShadowLayer(radius, offsetX, offsetY, androidColor);
                    return;
                }

                // ToPixels converts Forms units to pixels. Example: an offset of 2 at density 3
                // becomes 6 px.
                var offsetPxX = View.Context.ToPixels(offsetX);
                var offsetPxY = View.Context.ToPixels(offsetY);
                var cornerRadiusPx = View.Context.ToPixels(cornerRadius);

                View.OutlineProvider = new ShadowOutlineProvider(offsetPxX, offsetPxY, cornerRadiusPx);
                // The shadow size comes from elevation. Example: radius 10 at density 2 gives an
                // elevation of 20 px.
                View.Elevation = View.Context.ToPixels(radius);

                if (View.Parent is ViewGroup viewGroup)
                {
                    // Lets the parent draw the child's shadow into its padding area instead of
                    // clipping it.
                    viewGroup.SetClipToPadding(false);
                }

                // Shadow colors can only be set from API 28; earlier versions draw the system
                // default color.
                if ((int)Build.VERSION.SdkInt >= 28)
                {
                    View.SetOutlineAmbientShadowColor(androidColor);
                    View.SetOutlineSpotShadowColor(androidColor);
                }
            }
            catch (ObjectDisposedException)
            {
                return;
            }
        }

        /// <summary>
        /// Offsets and corner radius are fixed in pixels when the provider is built, so a new
        /// provider is made on every Update. The size is read from the view each time the outline
        /// is requested.
        /// </summary>
        private class ShadowOutlineProvider : ViewOutlineProvider
        {
            private readonly float _offsetX;
            private readonly float _offsetY;
            private readonly float _cornerRadius;

            public ShadowOutlineProvider(float offsetX, float offsetY, float cornerRadius)
            {
                _offsetX = offsetX;
                _offsetY = offsetY;
                _cornerRadius = cornerRadius;
            }

            public override void GetOutline(Android.Views.View view, Android.Graphics.Outline outline)
            {
                // The outline is the view's rect moved by the offset.
                // Example: offset (4,4) on 100x50 gives rect (4,4)-(104,54).
                outline?.SetRoundRect((int)_offsetX, (int)_offsetY, (view?.Width ?? 0) + (int)_offsetX, (view?.Height ?? 0) + (int)_offsetY, _cornerRadius);
            }
        }
    }
}
