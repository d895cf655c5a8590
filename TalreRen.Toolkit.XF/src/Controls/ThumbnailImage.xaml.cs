/*
 * Exposes nine bindable properties on a content view: a source, style, framing flag and frame
 * style for the main image, and the same four plus an on/off flag for a placeholder. Each property
 * is registered with the framework's bindable property store and wrapped by a plain property that
 * reads and writes through GetValue and SetValue, so bindings, styles and direct assignments all
 * land in the same place.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls;

public partial class ThumbnailImage : ContentView
{
    /// <summary>
    /// Every property here defaults to two-way binding, so a value set on the control is pushed
    /// back to a bound source, not only received from it.
    /// </summary>
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
        nameof(ImageSource), typeof(ImageSource), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty ImageStyleProperty = BindableProperty.Create(
        nameof(ImageStyle), typeof(Style), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// No default value is given, so this flag starts false and the Style and ImageSource
    /// properties start null until they are set or bound.
    /// </summary>
    public static readonly BindableProperty IsImageFramedProperty = BindableProperty.Create(
        nameof(IsImageFramed), typeof(bool), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty ImageFrameStyleProperty = BindableProperty.Create(
        nameof(ImageFrameStyle), typeof(Style), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty HasPlaceholderProperty = BindableProperty.Create(
        nameof(HasPlaceholder), typeof(bool), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderImageSourceProperty = BindableProperty.Create(
        nameof(PlaceholderImageSource), typeof(ImageSource), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderImageStyleProperty = BindableProperty.Create(
        nameof(PlaceholderImageStyle), typeof(Style), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty IsPlaceholderFramedProperty = BindableProperty.Create(
        nameof(IsPlaceholderFramed), typeof(bool), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty PlaceholderFrameStyleProperty = BindableProperty.Create(
        nameof(PlaceholderFrameStyle), typeof(Style), typeof(ThumbnailImage), defaultBindingMode: BindingMode.TwoWay);

    /// <summary>
    /// InitializeComponent builds the child controls from the partial class's XAML definition, so
    /// it must run before the view is used.
    /// </summary>
    public ThumbnailImage() => InitializeComponent();

    public ImageSource ImageSource
    {
        // The cast is from object and works because the property was registered with type
        // ImageSource, and the store only accepts values of the registered type.
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public Style ImageStyle
    {
        get => (Style)GetValue(ImageStyleProperty);
        set => SetValue(ImageStyleProperty, value);
    }

    public bool IsImageFramed
    {
        // The cast to bool does not meet null, because for this value type the store holds the
        // default false rather than null.
        get => (bool)GetValue(IsImageFramedProperty);
        set => SetValue(IsImageFramedProperty, value);
    }

    public Style ImageFrameStyle
    {
        get => (Style)GetValue(ImageFrameStyleProperty);
        set => SetValue(ImageFrameStyleProperty, value);
    }

    public bool HasPlaceholder
    {
        get => (bool)GetValue(HasPlaceholderProperty);
        set => SetValue(HasPlaceholderProperty, value);
    }

    public ImageSource PlaceholderImageSource
    {
        get => (ImageSource)GetValue(PlaceholderImageSourceProperty);
        set => SetValue(PlaceholderImageSourceProperty, value);
    }

    public Style PlaceholderImageStyle
    {
        get => (Style)GetValue(PlaceholderImageStyleProperty);
        set => SetValue(PlaceholderImageStyleProperty, value);
    }

    public bool IsPlaceholderFramed
    {
        get => (bool)GetValue(IsPlaceholderFramedProperty);
        set => SetValue(IsPlaceholderFramedProperty, value);
    }

    public Style PlaceholderFrameStyle
    {
        get => (Style)GetValue(PlaceholderFrameStyleProperty);
        set => SetValue(PlaceholderFrameStyleProperty, value);
    }
}
