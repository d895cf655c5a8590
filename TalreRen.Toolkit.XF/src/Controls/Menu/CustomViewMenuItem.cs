/*
 * Menu entry holding an arbitrary View; the ContentProperty attribute lets a View nested in XAML
 * fill it without naming the property.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Menu
{
    [ContentProperty(nameof(View))]
    public class CustomViewMenuItem : BaseMenuItem
    {
        public View View
        {
            get => (View)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        public static readonly BindableProperty ViewProperty = BindableProperty.Create(
            nameof(View), typeof(View), typeof(CustomViewMenuItem)
        );
    }
}
