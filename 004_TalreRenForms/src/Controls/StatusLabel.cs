using Xamarin.Forms;

namespace TalreRen.Forms.Controls
{
    /// <summary>
    /// Shows a status: its title in the tint colour on the status colour (the view's background).
    /// </summary>
    public class StatusLabel : Frame
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(StatusLabel));

        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(StatusLabel), Color.White);

        public StatusLabel()
        {
            HasShadow = false;
            Padding = new Thickness(8, 2);
            var titleLabel = new Label();
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            titleLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(TintColor), source: this));
            Content = titleLabel;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }
    }
}
