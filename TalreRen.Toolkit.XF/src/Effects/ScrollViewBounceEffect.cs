/*
 * Lets markup turn off bouncing on a view through the attached DisableBounce property. Each change
 * removes any ScrollViewBounceEffect already on the element. When the new value is true, it then
 * adds a fresh one, which Xamarin.Forms resolves to a platform effect by the id passed to
 * RoutingEffect. Setting the property to false therefore leaves the element with no such effect at
 * all.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class ScrollViewBounceEffect : RoutingEffect
    {
        public static readonly BindableProperty DisableBounceProperty =
            BindableProperty.CreateAttached(
                "DisableBounce",
                typeof(bool),
                typeof(ScrollViewBounceEffect),
                false,
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        public ScrollViewBounceEffect() : base("TalreRen.Toolkit.XF.Effects.ScrollViewBounceEffect")
        {
        }

        /// <summary>
        /// Only ever set to true by OnPropertyChanged, because an effect is added only while
        /// DisableBounce is true.
        /// </summary>
        public bool IsBounceDisabled { get; set; }

        public static bool GetDisableBounce(BindableObject view)
            => (bool)view.GetValue(DisableBounceProperty);

        public static void SetDisableBounce(BindableObject view, bool value)
            => view.SetValue(DisableBounceProperty, value);

        static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element)
            {
                // Removing before re-adding keeps at most one instance per element, so toggling
                // the property repeatedly never stacks effects.
                var glowEffect = element.Effects.FirstOrDefault(e => e is ScrollViewBounceEffect);
                if (glowEffect is object)
                {
                    element.Effects.Remove(glowEffect);
                }

                var disableBounce = GetDisableBounce(bindable);
                if (!disableBounce)
                {
                    return;
                }

                var effect = new ScrollViewBounceEffect
                {
                    IsBounceDisabled = disableBounce
                };

                element.Effects.Add(effect);
            }
        }
    }
}
