/*
 * Rounds the corners of an Android native view by giving it a GradientDrawable background, with
 * each corner's radius taken from the attached CornerRadiusEffect. The shape is applied on attach
 * and applied again whenever the element's background color or any of the effect's radius
 * properties change, and the element's background color is repainted onto the same drawable each
 * time.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    [Preserve(AllMembers = true)]
    public class AndroidCornerRadiusEffect : PlatformEffect
    {
        /// <summary>
        /// The native view to style is the platform control when there is one, otherwise the
        /// container that wraps the element.
        /// </summary>
        private Android.Views.View View => Control ?? Container;
        private CornerRadiusEffect Effect => Element.Effects.FirstOrDefault(e => e is CornerRadiusEffect) as CornerRadiusEffect;

        protected override void OnAttached()
        {
            // Any exception while building the background is caught and discarded, so attaching
            // never fails.
            try
            {
                SetCornerRadius();
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDetached()
        {
            //Nothing to do
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            // Background color is in this list because the drawable carries the color.
            if (args.PropertyName == VisualElement.BackgroundColorProperty.PropertyName ||
                args.PropertyName == CornerRadiusEffect.CornerRadiusProperty.PropertyName ||
                args.PropertyName == CornerRadiusEffect.TopLeftCornerRadiusProperty.PropertyName ||
                args.PropertyName == CornerRadiusEffect.TopRightCornerRadiusProperty.PropertyName ||
                args.PropertyName == CornerRadiusEffect.BottomLeftCornerRadiusProperty.PropertyName ||
                args.PropertyName == CornerRadiusEffect.BottomRightCornerRadiusProperty.PropertyName)
            {
                SetCornerRadius();
            }
        }

        private void SetCornerRadius()
        {
            if (View == null) return;

            var shape = View.Background as GradientDrawable;
            // An existing GradientDrawable is reused; any other background, or none, is replaced
            // by a new rectangle.
            if (shape == null)
            {
                shape = new GradientDrawable();
                shape.SetShape(ShapeType.Rectangle);
                View.SetBackground(shape);
            }

            if (this.Element is VisualElement element)
            {
                shape.SetColor(element.BackgroundColor.ToStateList());
            }

            var cornerRadiusEffect = Effect?.CornerRadius;
            // With no radius value the color is still applied, but the corners are left unchanged.
            if (cornerRadiusEffect == null) return;

            float topLeft = View.Context.ToPixels(cornerRadiusEffect.Value.TopLeft);
            float topRight = View.Context.ToPixels(cornerRadiusEffect.Value.TopRight);
            float bottomLeft = View.Context.ToPixels(cornerRadiusEffect.Value.BottomLeft);
            float bottomRight = View.Context.ToPixels(cornerRadiusEffect.Value.BottomRight);

            // Android reads eight values as x,y pairs ordered top-left, top-right, bottom-right,
            // bottom-left, so each corner's pixel value fills both axes of its pair.
            var cornerRadius = new float[] { topLeft, topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft };
            shape.SetCornerRadii(cornerRadius);
        }
    }
}
