/*
 * Lets XAML set shadow values as attached properties on any element. The first change to any of
 * them adds a ShadowEffect to the element's Effects, and that effect routes by its id to the
 * platform effect registered under it, which reads the values back through the Get methods. The
 * static Get and Set methods and the attached properties reach the same stored values.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Casts a shadow under any VisualElement. A negative Radius or Opacity means unset, so the
    /// platform effect uses its defaults.
    /// </summary>
    public class ShadowEffect : RoutingEffect
    {
        /// <summary>
        /// Color.Default leaves the choice of colour to the platform effect. As with every property
        /// here, setting the default value raises no change and so attaches no effect.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached(
                "Color",
                typeof(Color),
                typeof(ShadowEffect),
                Color.Default,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// -1 is the unset marker from the summary; 0 is a real value and is passed to the platform
        /// effect as it is.
        /// </summary>
        public static readonly BindableProperty RadiusProperty =
            BindableProperty.CreateAttached(
                "Radius",
                typeof(double),
                typeof(ShadowEffect),
                -1.0,
                propertyChanged: OnPropertyChanged);

        public static readonly BindableProperty OpacityProperty =
            BindableProperty.CreateAttached(
                "Opacity",
                typeof(double),
                typeof(ShadowEffect),
                -1.0,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// The offsets have no unset marker, and 0 is their default.
        /// </summary>
        public static readonly BindableProperty OffsetXProperty =
            BindableProperty.CreateAttached(
                "OffsetX",
                typeof(double),
                typeof(ShadowEffect),
                0.0,
                propertyChanged: OnPropertyChanged);

        public static readonly BindableProperty OffsetYProperty =
            BindableProperty.CreateAttached(
                "OffsetY",
                typeof(double),
                typeof(ShadowEffect),
                0.0,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// The id must equal the resolution group name followed by the export name registered on
        /// the platform, or no platform effect is found for it.
        /// </summary>
        public ShadowEffect() : base("TalreRen.Toolkit.XF.Effects.ShadowEffect")
        {
        }

        public static Color GetColor(BindableObject element)
            => (Color)element.GetValue(ColorProperty);

        public static void SetColor(BindableObject element, Color value)
            => element.SetValue(ColorProperty, value);

        public static double GetRadius(BindableObject element)
            => (double)element.GetValue(RadiusProperty);

        public static void SetRadius(BindableObject element, double value)
            => element.SetValue(RadiusProperty, value);

        public static double GetOpacity(BindableObject element)
            => (double)element.GetValue(OpacityProperty);

        public static void SetOpacity(BindableObject element, double value)
            => element.SetValue(OpacityProperty, value);

        public static double GetOffsetX(BindableObject element)
            => (double)element.GetValue(OffsetXProperty);

        public static void SetOffsetX(BindableObject element, double value)
            => element.SetValue(OffsetXProperty, value);

        public static double GetOffsetY(BindableObject element)
            => (double)element.GetValue(OffsetYProperty);

        public static void SetOffsetY(BindableObject element, double value)
            => element.SetValue(OffsetYProperty, value);

        /// <summary>
        /// Setting any of the properties attaches the effect once; the platform effect reads the
        /// current values from the element.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Elements that are not a VisualElement are skipped. The Any check keeps one effect
            // per element however many properties change, and an effect already added by hand in
            // XAML also counts. Nothing removes the effect later, even when every value returns to
            // its default.
            if (bindable is VisualElement view && !view.Effects.Any(e => e is ShadowEffect))
            {
                view.Effects.Add(new ShadowEffect());
            }
        }
    }
}
