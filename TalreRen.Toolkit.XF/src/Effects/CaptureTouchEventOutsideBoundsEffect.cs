/*
 * Attaches a platform touch-capture effect to a view through the ViewToPassOn attached property.
 * Setting the property runs OnPropertyChanged, which removes any existing effect of this type from
 * the view. If the new value is not null, it then adds a fresh instance that carries the target
 * element in its ViewToPassOn instance property.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class CaptureTouchEventOutsideBoundsEffect : RoutingEffect
    {
        public static readonly BindableProperty ViewToPassOnProperty =
            BindableProperty.CreateAttached(
                "ViewToPassOn",
                typeof(VisualElement),
                typeof(CaptureTouchEventOutsideBoundsEffect),
                default(VisualElement),
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        public VisualElement ViewToPassOn { get; set; }

        /// <summary>
        /// The string passed to the base constructor must match the resolution group and export
        /// name of the platform implementation, or no platform effect is resolved for it.
        /// </summary>
        public CaptureTouchEventOutsideBoundsEffect() : base("TalreRen.Toolkit.XF.Effects.CaptureTouchEventOutsideBoundsEffect")
        {
        }

        public static VisualElement GetViewToPassOn(BindableObject view)
        {
            return (VisualElement) view.GetValue(ViewToPassOnProperty);
        }

        public static void SetViewToPassOn(BindableObject view, VisualElement value)
        {
            view.SetValue(ViewToPassOnProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                // Only the first matching effect is removed. Because of this, a later value
                // replaces the effect rather than adding a second one.
                var effect = view.Effects.FirstOrDefault(e => e is CaptureTouchEventOutsideBoundsEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }

                var viewToPassOn = GetViewToPassOn(bindable);
                if (viewToPassOn == null)
                {
                    return;
                }

                view.Effects.Add(new CaptureTouchEventOutsideBoundsEffect
                {
                    ViewToPassOn = viewToPassOn
                });
            }
        }
    }
}
