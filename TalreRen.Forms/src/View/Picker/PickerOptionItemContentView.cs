/*
 * A content view compiled from XAML for one picker option, exposing a leading view, a label text
 * and a checked flag as bindable properties that the markup and callers can bind to, with plain
 * CLR wrappers over GetValue and SetValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Converters;

using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.View.Picker
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class PickerOptionItemContentView : ContentView
    {
        /// <summary>
        /// Holds any view to show with the option; no default is given, so it starts as null.
        /// </summary>
        public static BindableProperty PrefixViewProperty
            = BindableProperty.Create(
                nameof(PrefixView),
                typeof(Xamarin.Forms.View),
                typeof(PickerOptionItemContentView));

        public static BindableProperty TextProperty
            = BindableProperty.Create(
                nameof(Text),
                typeof(string),
                typeof(PickerOptionItemContentView));

        /// <summary>
        /// No default is given, so Xamarin.Forms falls back to false for this bool, which keeps the
        /// getter's unboxing cast valid.
        /// </summary>
        public static BindableProperty IsCheckedProperty
            = BindableProperty.Create(
                nameof(IsChecked),
                typeof(bool),
                typeof(PickerOptionItemContentView));

        public PickerOptionItemContentView()
        {
            // Loads the compiled XAML that builds this view's children.
            InitializeComponent();
        }

        public Xamarin.Forms.View PrefixView
        {
            get => (Xamarin.Forms.View)GetValue(PrefixViewProperty);
            set => SetValue(PrefixViewProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
