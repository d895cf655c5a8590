// Stands in for Xamarin.CommunityToolkit's CornerRadiusEffect and IconTintColorEffect: their
// attached properties, which only native renderers would draw.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    public static class CornerRadiusEffect
    {
        /// <summary>
        /// Setting this only stores the value; the toolkit's property also adds its routing effect
        /// to the element when it changes.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(CornerRadius), typeof(CornerRadiusEffect), default(CornerRadius));

        public static CornerRadius GetCornerRadius(BindableObject bindable) => (CornerRadius)bindable.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject bindable, CornerRadius value) => bindable.SetValue(CornerRadiusProperty, value);
    }

    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), Color.Default);

        public static Color GetTintColor(BindableObject bindable) => (Color)bindable.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject bindable, Color value) => bindable.SetValue(TintColorProperty, value);
    }
}
