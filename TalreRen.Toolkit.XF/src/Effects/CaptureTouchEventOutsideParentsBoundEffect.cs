/*
 * Toggles a platform touch-capture effect on a view with the boolean IsEnabled attached property.
 * Each change removes the view's current effect of this type and adds a new one only when the
 * property is now true. Setting false detaches the effect, and repeated true values replace it
 * rather than stacking new ones.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class CaptureTouchEventOutsideParentsBoundEffect : RoutingEffect
    {
        public static readonly BindableProperty IsEnabledProperty =
            BindableProperty.CreateAttached(
                "IsEnabled",
                typeof(bool),
                typeof(CaptureTouchEventOutsideParentsBoundEffect),
                false,
                propertyChanged: OnPropertyChanged);

        public CaptureTouchEventOutsideParentsBoundEffect() : base("TalreRen.Toolkit.XF.Effects.CaptureTouchEventOutsideParentsBoundEffect")
        {
        }

        public static bool GetIsEnabled(BindableObject view)
        {
            return (bool) view.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(BindableObject view, bool value)
        {
            view.SetValue(IsEnabledProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                // Only the first matching effect is removed. The add below keeps the view at one
                // instance created through this property.
                var effect = view.Effects.FirstOrDefault(e => e is CaptureTouchEventOutsideParentsBoundEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }

                if (!GetIsEnabled(bindable))
                {
                    return;
                }
                view.Effects.Add(new CaptureTouchEventOutsideParentsBoundEffect());
            }
        }
    }
}
