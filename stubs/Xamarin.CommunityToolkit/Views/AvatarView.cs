// Stands in for Xamarin.CommunityToolkit's AvatarView: a round badge showing an image, or the text
// when there is no image.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class AvatarView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AvatarView), string.Empty);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(AvatarView), null, propertyChanged: OnSourceChanged);

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(AvatarView), Color.Default);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(AvatarView), Color.Default);

        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(double), typeof(AvatarView), 40d, propertyChanged: OnSizeChanged);

        private readonly Frame _frame;
        private readonly Label _label;
        private readonly Xamarin.Forms.Image _image;

        public AvatarView()
        {
            _label = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            _label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            _label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            _image = new Xamarin.Forms.Image { Aspect = Aspect.AspectFill, IsVisible = false };
            _image.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(nameof(Source), source: this));
            _frame = new Frame { Padding = 0, HasShadow = false, IsClippedToBounds = true, Content = new Grid { Children = { _label, _image } } };
            _frame.SetBinding(BackgroundColorProperty, new Binding(nameof(Color), source: this));
            Content = _frame;
            UpdateSize();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        private static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var avatar = (AvatarView)bindable;
            // Any non-null Source shows the image, even one that fails to load; the toolkit's
            // AvatarView falls back to showing Text in that case.
            avatar._image.IsVisible = newValue != null;
            avatar._label.IsVisible = newValue == null;
        }

        private static void OnSizeChanged(BindableObject bindable, object oldValue, object newValue) => ((AvatarView)bindable).UpdateSize();

        private void UpdateSize()
        {
            _frame.WidthRequest = _frame.HeightRequest = Size;
            _frame.CornerRadius = (float)(Size / 2);
        }
    }
}
