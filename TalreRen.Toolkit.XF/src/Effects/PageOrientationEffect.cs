/*
 * Requests a page orientation through the attached property RequestedOrientation, which a routed
 * effect carries. A change removes the current instance and, unless the orientation is Unknown,
 * adds a new effect holding the requested value. The nested Orientation enum defines the values,
 * and OnAttached throws unless the element is a Page.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class PageOrientationEffect : RoutingEffect
    {
        /// <summary>
        /// Unknown is the default and also serves as the value for making no request.
        /// </summary>
        public static readonly BindableProperty RequestedOrientationProperty =
            BindableProperty.CreateAttached("RequestedOrientation", typeof(Orientation), typeof(PageOrientationEffect), Orientation.Unknown,
                propertyChanged: OnPropertyChanged);

        public PageOrientationEffect()
            : base("TalreRen.Toolkit.XF.Effects.PageOrientationEffect") {}

        /// <summary>
        /// The instance property has a different name from the attached property,
        /// RequestedOrientation; the change callback copies the value across.
        /// </summary>
        public Orientation PageOrientation { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (!(Element is Page))
            {
                throw new Exception("This effect can only be attached to a page");
            }
        }

        public static Orientation GetRequestedOrientation(BindableObject element)
        {
            return (Orientation)element.GetValue(RequestedOrientationProperty);
        }

        public static void SetRequestedOrientation(BindableObject element, Orientation value)
        {
            element.SetValue(RequestedOrientationProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }

            var effect = visualElement.Effects.FirstOrDefault(e => e is PageOrientationEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            var orientation = GetRequestedOrientation(bindable);
            
            // Setting the property back to Unknown removes the effect, leaving nothing that
            // requests an orientation.
            if (orientation == Orientation.Unknown)
            {
                return;
            }

            var tapEffect = new PageOrientationEffect {PageOrientation = orientation};
            
            visualElement.Effects.Add(tapEffect);
        }

        /// <summary>
        /// Unknown is 0, so a default-initialized Orientation means that no orientation was
        /// requested.
        /// </summary>
        public enum Orientation
        {
            Unknown = 0,
            Portrait = 1,
            Landscape = 2
        }
    }
}
