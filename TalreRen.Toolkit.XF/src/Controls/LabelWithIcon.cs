/*
 * Builds its whole visual tree in code: a horizontal StackLayout holding an Image that draws a
 * FontImageSource, followed by a Label. Every binding names this control as its source, so the
 * public bindable properties drive the inner views and the control's BindingContext plays no part
 * in them. The icon's glyph and style reach the FontImageSource only through the Apply attached
 * properties.
 */
using TalreRen.Toolkit.XF.Behaviors;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// A font icon followed by a label. IconSize sizes the icon (-1 leaves it to its glyph);
    /// LabelStyle and FontImageSourceStyle style the two parts.
    /// </summary>
    public class LabelWithIcon : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(LabelWithIcon));

        public static readonly BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(FontIcon), typeof(LabelWithIcon));

        /// <summary>
        /// The default -1 goes to the Image's HeightRequest and WidthRequest, where -1 is the
        /// Xamarin.Forms unset value, so the image takes its size from its source. Any other value
        /// makes the icon that square size; for example, 24 gives a 24 by 24 image.
        /// </summary>
        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create(nameof(IconSize), typeof(double), typeof(LabelWithIcon), -1d);

        /// <summary>
        /// Center lines the icon up with the label, which is always centred; Start keeps the icon
        /// at the top beside a label of several lines.
        /// </summary>
        public static readonly BindableProperty IconVerticalOptionsProperty =
            BindableProperty.Create(nameof(IconVerticalOptions), typeof(LayoutOptions), typeof(LabelWithIcon), LayoutOptions.Center);

        /// <summary>
        /// -1 is also the Label's own default for MaxLines, meaning no limit.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(LabelWithIcon), -1);

        public static readonly BindableProperty LabelStyleProperty =
            BindableProperty.Create(nameof(LabelStyle), typeof(Style), typeof(LabelWithIcon));

        public static readonly BindableProperty FontImageSourceStyleProperty =
            BindableProperty.Create(nameof(FontImageSourceStyle), typeof(Style), typeof(LabelWithIcon));

        public LabelWithIcon()
        {
            // Icon and FontImageSourceStyle are bound to the source through Apply's attached
            // properties rather than set once, so later changes to either still reach the icon.
            var iconSource = new FontImageSource();
            iconSource.SetBinding(Apply.FontIconProperty, new Binding(nameof(Icon), source: this));
            iconSource.SetBinding(Apply.StyleProperty, new Binding(nameof(FontImageSourceStyle), source: this));

            var icon = new Xamarin.Forms.Image { Source = iconSource };
            // IconSize feeds both requests, so the icon always stays square.
            icon.SetBinding(HeightRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(WidthRequestProperty, new Binding(nameof(IconSize), source: this));
            icon.SetBinding(VerticalOptionsProperty, new Binding(nameof(IconVerticalOptions), source: this));

            var label = new Label { VerticalOptions = LayoutOptions.Center };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.MaxLinesProperty, new Binding(nameof(MaxLines), source: this));
            // The StyleProperty inherited here is the same property as the Label's Style, so
            // LabelStyle styles only the label and leaves this control's own Style alone.
            label.SetBinding(StyleProperty, new Binding(nameof(LabelStyle), source: this));

            // Content is set once; the inner views are never replaced, and only their bound values
            // change.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, label } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public FontIcon Icon
        {
            get => (FontIcon)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }

        public LayoutOptions IconVerticalOptions
        {
            get => (LayoutOptions)GetValue(IconVerticalOptionsProperty);
            set => SetValue(IconVerticalOptionsProperty, value);
        }

        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }

        public Style LabelStyle
        {
            get => (Style)GetValue(LabelStyleProperty);
            set => SetValue(LabelStyleProperty, value);
        }

        public Style FontImageSourceStyle
        {
            get => (Style)GetValue(FontImageSourceStyleProperty);
            set => SetValue(FontImageSourceStyleProperty, value);
        }
    }
}
