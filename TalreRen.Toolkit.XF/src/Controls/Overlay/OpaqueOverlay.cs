/*
 * Overlay box whose shown Opacity follows BoundedOpacity clamped into the MinOpacity to MaxOpacity
 * range. The clamp is recomputed whenever any of those three properties or IsVisible changes, so a
 * value written straight to Opacity is overwritten at the next such change.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Overlay
{
    public class OpaqueOverlay : BoxView
    {
        public double MinOpacity
        {
            get => (double)GetValue(MinOpacityProperty);
            set => SetValue(MinOpacityProperty, value);
        }

        public double MaxOpacity
        {
            get => (double)GetValue(MaxOpacityProperty);
            set => SetValue(MaxOpacityProperty, value);
        }

        public double BoundedOpacity
        {
            get => (double)GetValue(BoundedOpacityProperty);
            set => SetValue(BoundedOpacityProperty, value);
        }

        public static readonly BindableProperty MinOpacityProperty = BindableProperty.Create(
            nameof(MinOpacity), typeof(double), typeof(OpaqueOverlay), 0d
        );

        public static readonly BindableProperty MaxOpacityProperty = BindableProperty.Create(
            nameof(MaxOpacity), typeof(double), typeof(OpaqueOverlay), 1d
        );

        /// <summary>
        /// With defaults of 0, 1 and 1, the overlay stays fully opaque until BoundedOpacity is
        /// lowered.
        /// </summary>
        public static readonly BindableProperty BoundedOpacityProperty = BindableProperty.Create(
            nameof(BoundedOpacity), typeof(double), typeof(OpaqueOverlay), 1d
        );

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == BoundedOpacityProperty.PropertyName ||
                propertyName == VisualElement.IsVisibleProperty.PropertyName ||
                propertyName == MinOpacityProperty.PropertyName ||
                propertyName == MaxOpacityProperty.PropertyName)
            {
                var newOpacity = BoundedOpacity;
                // Example: Min 0.2, Max 0.8, BoundedOpacity 1 gives Max(0.2, 1) = 1, then Min(0.8,
                // 1) = 0.8; BoundedOpacity 0.1 gives 0.2. If Min exceeds Max, the result is always
                // Max.
                Opacity = Math.Min(MaxOpacity, Math.Max(MinOpacity, newOpacity));
            }
        }
    }
}
