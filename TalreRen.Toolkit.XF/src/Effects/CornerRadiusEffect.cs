/*
 * Gives a view a platform corner-radius effect, configured either by one CornerRadius attached
 * property or by four per-corner double properties. All five properties share
 * OnCornerRadiusChanged. A change to any of them removes the view's current effect of this type
 * and adds a new one whose CornerRadius combines the current values. The whole CornerRadius value
 * takes precedence whenever it is set, and the per-corner values are used only while it is null.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class CornerRadiusEffect : RoutingEffect
    {
        /// <summary>
        /// This is nullable, with a default of null. An unset value means the radius is built from
        /// the four per-corner properties instead.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached(
                "CornerRadius",
                typeof(CornerRadius?),
                typeof(CornerRadiusEffect),
                null,
                BindingMode.OneWay,
                propertyChanged: OnCornerRadiusChanged);
        
        /// <summary>
        /// Each corner defaults to 0.0, so unset corners contribute a zero radius when the value is
        /// assembled from the per-corner properties.
        /// </summary>
        public static readonly BindableProperty TopLeftCornerRadiusProperty =
            BindableProperty.CreateAttached(
                "TopLeftCornerRadius",
                typeof(double),
                typeof(CornerRadiusEffect),
                0.0,
                BindingMode.OneWay,
                propertyChanged: OnCornerRadiusChanged);

        public static readonly BindableProperty TopRightCornerRadiusProperty =
            BindableProperty.CreateAttached(
                "TopRightCornerRadius",
                typeof(double),
                typeof(CornerRadiusEffect),
                0.0,
                BindingMode.OneWay,
                propertyChanged: OnCornerRadiusChanged);

        public static readonly BindableProperty BottomLeftCornerRadiusProperty =
            BindableProperty.CreateAttached(
                "BottomLeftCornerRadius",
                typeof(double),
                typeof(CornerRadiusEffect),
                0.0,
                BindingMode.OneWay,
                propertyChanged: OnCornerRadiusChanged);

        public static readonly BindableProperty BottomRightCornerRadiusProperty =
            BindableProperty.CreateAttached(
                "BottomRightCornerRadius",
                typeof(double),
                typeof(CornerRadiusEffect),
                0.0,
                BindingMode.OneWay,
                propertyChanged: OnCornerRadiusChanged);

        /// <summary>
        /// This holds the combined radius computed by OnCornerRadiusChanged when the effect was
        /// created. Later property changes replace the whole effect instead of updating this value.
        /// </summary>
        public CornerRadius CornerRadius { get; set; }

        public CornerRadiusEffect() : base("TalreRen.Toolkit.XF.Effects.CornerRadiusEffect")
        {
        }

        public static CornerRadius? GetCornerRadius(BindableObject element)
        {
            return (CornerRadius?) element.GetValue(CornerRadiusProperty);
        }

        /// <summary>
        /// This setter accepts a non-nullable CornerRadius, so it cannot clear the property back to
        /// null to bring the per-corner values back into use.
        /// </summary>
        public static void SetCornerRadius(BindableObject element, CornerRadius value)
        {
            element.SetValue(CornerRadiusProperty, value);
        }
        
        public static double GetTopLeftCornerRadius(BindableObject element)
        {
            return (double) element.GetValue(TopLeftCornerRadiusProperty);
        }

        public static void SetTopLeftCornerRadius(BindableObject element, double value)
        {
            element.SetValue(TopLeftCornerRadiusProperty, value);
        }

        public static double GetTopRightCornerRadius(BindableObject element)
        {
            return (double) element.GetValue(TopRightCornerRadiusProperty);
        }

        public static void SetTopRightCornerRadius(BindableObject element, double value)
        {
            element.SetValue(TopRightCornerRadiusProperty, value);
        }

        public static double GetBottomLeftCornerRadius(BindableObject element)
        {
            return (double) element.GetValue(BottomLeftCornerRadiusProperty);
        }

        public static void SetBottomLeftCornerRadius(BindableObject element, double value)
        {
            element.SetValue(BottomLeftCornerRadiusProperty, value);
        }

        public static double GetBottomRightCornerRadius(BindableObject element)
        {
            return (double) element.GetValue(BottomRightCornerRadiusProperty);
        }

        public static void SetBottomRightCornerRadius(BindableObject element, double value)
        {
            element.SetValue(BottomRightCornerRadiusProperty, value);
        }

        private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                var effect = view.Effects.FirstOrDefault(e => e is CornerRadiusEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }
                
                // Example: with CornerRadius unset, TopLeft 8, TopRight 8 and both bottom corners
                // 0, the result is CornerRadius(8, 8, 0, 0), following the constructor's topLeft,
                // topRight, bottomLeft, bottomRight order. Once CornerRadius is set to a uniform
                // 4, the result is 4 on every corner, and the per-corner values are ignored.
                var newCornerRadius = GetCornerRadius(bindable) ?? new CornerRadius(GetTopLeftCornerRadius(bindable), 
                    GetTopRightCornerRadius(bindable), 
                    GetBottomLeftCornerRadius(bindable), 
                    GetBottomRightCornerRadius(bindable));
                
                // An effect is added unconditionally. After any of the five properties changes,
                // the view therefore carries an effect of this type, even one with zero on every
                // corner.
                view.Effects.Add(new CornerRadiusEffect()
                {
                    CornerRadius = newCornerRadius
                });
            }
        }
    }
}
