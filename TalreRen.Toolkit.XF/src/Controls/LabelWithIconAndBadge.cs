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

        /// <summary>
        /// When true, the icon is hidden while Icon is null, so the text starts where the icon
        /// would be.
        /// </summary>
        public static readonly BindableProperty HideIconIfNullProperty =
            BindableProperty.Create(nameof(HideIconIfNull), typeof(bool), typeof(LabelWithIconAndBadge), false);

        public bool HideIconIfNull
        {
            get => (bool)GetValue(HideIconIfNullProperty);
            set => SetValue(HideIconIfNullProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IconProperty.PropertyName || propertyName == HideIconIfNullProperty.PropertyName)
            {
                ((StackLayout)Content).Children[0].IsVisible = !(HideIconIfNull && Icon == null);
            }
        }
    }
}
