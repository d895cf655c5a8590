/*
 * Extends the Xamarin.Forms search bar with one bindable colour property for its search icon; the
 * class only stores that value and draws nothing itself.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public class SearchBar : Xamarin.Forms.SearchBar
    {
        public static readonly BindableProperty SearchIconColorProperty =
            BindableProperty.Create(nameof(SearchIconColor), typeof(Color),
                typeof(SearchBar), null, BindingMode.OneWay);

        public Color SearchIconColor
        {
            get => (Color) GetValue(SearchIconColorProperty);
            set => SetValue(SearchIconColorProperty, value);
        }
    }
}
