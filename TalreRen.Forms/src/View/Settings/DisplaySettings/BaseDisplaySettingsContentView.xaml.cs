/*
 * Defines a reusable Xamarin.Forms content view whose host page supplies five values: a preview
 * view, a height for that preview, an option items source, and save and cancel commands. Each
 * value is a static BindableProperty with a CLR wrapper over GetValue and SetValue, so bindings
 * and direct assignment read and write the same stored value. The view's own layout comes from the
 * XAML part loaded in the constructor.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

#pragma warning disable CS0612 // Typ oder Element ist veraltet

namespace TalreRen.Forms.View.Settings.DisplaySettings
{
    public partial class BaseDisplaySettingsContentView : ContentView
    {
        /// <summary>
        /// Registered with a null default and OneWay mode, so values flow from the binding source
        /// into this view and not back; the other properties follow the same pattern.
        /// </summary>
        public static readonly BindableProperty ItemPreviewViewProperty = BindableProperty.Create(
            nameof(ItemPreviewView),
            typeof(Xamarin.Forms.View),
            typeof(BaseDisplaySettingsContentView),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Defaults to 600 when nothing is set; the literal is written as 600d because the default
        /// must match the double property type, which an int literal would not.
        /// </summary>
        public static readonly BindableProperty ItemPreviewViewHeightProperty = BindableProperty.Create(
            nameof(ItemPreviewViewHeight),
            typeof(double),
            typeof(BaseDisplaySettingsContentView),
            600d,
            BindingMode.OneWay);

        /// <summary>
        /// Typed as non-generic IEnumerable so any collection can be bound; it stays null until a
        /// value is supplied.
        /// </summary>
        public static readonly BindableProperty OptionItemsSourceProperty = BindableProperty.Create(
            nameof(OptionItemsSource),
            typeof(IEnumerable),
            typeof(BaseDisplaySettingsContentView),
            null,
            BindingMode.OneWay);

        public static readonly BindableProperty SaveCommandProperty = BindableProperty.Create(
            nameof(SaveCommand),
            typeof(ICommand),
            typeof(BaseDisplaySettingsContentView),
            null,
            BindingMode.OneWay);

        public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(
            nameof(CancelCommand),
            typeof(ICommand),
            typeof(BaseDisplaySettingsContentView),
            null,
            BindingMode.OneWay);

        public Xamarin.Forms.View ItemPreviewView
        {
            // Casting the null default gives null rather than throwing.
            get => (Xamarin.Forms.View)GetValue(ItemPreviewViewProperty);
            set => SetValue(ItemPreviewViewProperty, value);
        }

        public double ItemPreviewViewHeight
        {
            // Unboxing to double works because both the default and any value set through this
            // wrapper are stored as double.
            get => (double)GetValue(ItemPreviewViewHeightProperty);
            set => SetValue(ItemPreviewViewHeightProperty, value);
        }

        public IEnumerable OptionItemsSource
        {
            get => (IEnumerable)GetValue(OptionItemsSourceProperty);
            set => SetValue(OptionItemsSourceProperty, value);
        }

        public ICommand SaveCommand
        {
            get => (ICommand)GetValue(SaveCommandProperty);
            set => SetValue(SaveCommandProperty, value);
        }

        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        public BaseDisplaySettingsContentView()
        {
            // Loads the XAML-defined content; it runs before any named element from the XAML can
            // be used.
            InitializeComponent();
        }
    }
}
