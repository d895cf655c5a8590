/*
 * Code-behind for a XAML-defined separator view that exposes bindable colour and height
 * properties, so bindings and styles can set them from outside.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    public partial class SeparatorView : ContentView
    {
        public SeparatorView()
        {
            // Builds the child elements declared in the paired XAML, so it must run before the
            // view's content is used.
            InitializeComponent();
        }

        public static readonly BindableProperty SeparatorColorProperty =
            BindableProperty.Create(nameof(SeparatorColor), typeof(Color),
                typeof(SeparatorView), null, BindingMode.OneWay);

        /// <summary>
        /// Both properties bind OneWay, so values flow from the binding source into the view and
        /// never back.
        /// </summary>
        public static readonly BindableProperty SeparatorHeightProperty =
            BindableProperty.Create(nameof(SeparatorHeight), typeof(double),
                typeof(SeparatorView), null, BindingMode.OneWay);

        public Color SeparatorColor
        {
            get => (Color) GetValue(SeparatorColorProperty);
            set => SetValue(SeparatorColorProperty, value);
        }

        public double SeparatorHeight
        {
            get => (double) GetValue(SeparatorHeightProperty);
            set => SetValue(SeparatorHeightProperty, value);
        }
    }
}
