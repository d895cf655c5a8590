/*
 * Declares a Xamarin.Forms content view with five bindable properties (two styles, a border color,
 * a size and a text) that XAML or bindings can set, and builds its children from the paired XAML
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls {
    public partial class BaseCheckboxView : ContentView {

        public BaseCheckboxView() {
            // Loads the paired XAML markup; the child elements declared there exist only after
            // this call.
            InitializeComponent();
        }

        /// <summary>
        /// No default value is given, so this starts as null until a style is assigned.
        /// </summary>
        public static readonly BindableProperty CheckboxLabelStyleProperty = BindableProperty.Create(nameof(CheckboxLabelStyle), typeof(Style), typeof(BaseCheckboxView));

        public Style CheckboxLabelStyle {
            get { return (Style)GetValue(CheckboxLabelStyleProperty); }
            set { SetValue(CheckboxLabelStyleProperty, value); }
        }

        public static readonly BindableProperty CheckboxBorderColorProperty = BindableProperty.Create(nameof(CheckboxBorderColor), typeof(Color), typeof(BaseCheckboxView));

        public Color CheckboxBorderColor {
            get { return (Color)GetValue(CheckboxBorderColorProperty); }
            set { SetValue(CheckboxBorderColorProperty, value); }
        }

        /// <summary>
        /// The default must be the double 20.0, not the int 20, because BindableProperty rejects a
        /// default whose type differs from the declared return type.
        /// </summary>
        public static readonly BindableProperty CheckboxSizeProperty = BindableProperty.Create(nameof(CheckboxSize), typeof(double), typeof(BaseCheckboxView), defaultValue: 20.0);

        public double CheckboxSize {
            get { return (double)GetValue(CheckboxSizeProperty); }
            set { SetValue(CheckboxSizeProperty, value); }
        }

        public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create(nameof(LabelStyle), typeof(Style), typeof(BaseCheckboxView));

        public Style LabelStyle {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        /// <summary>
        /// Starts as null when no text is set.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BaseCheckboxView));

        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
