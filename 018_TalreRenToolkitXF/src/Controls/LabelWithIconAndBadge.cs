using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// A LabelWithIcon followed by a badge showing BadgeText; the badge is hidden while BadgeText
    /// is empty.
    /// </summary>
    public class LabelWithIconAndBadge : LabelWithIcon
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(LabelWithIconAndBadge), propertyChanged: (b, o, n) => ((LabelWithIconAndBadge)b)._badge.IsVisible = !string.IsNullOrEmpty((string)n));

        private readonly Label _badge = new Label { IsVisible = false, VerticalOptions = LayoutOptions.Center };

        public LabelWithIconAndBadge()
        {
            _badge.SetBinding(Label.TextProperty, new Binding(nameof(BadgeText), source: this));
            ((StackLayout)Content).Children.Add(_badge);
        }

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }
    }
}
