// Stands in for Xamarin.CommunityToolkit's BadgeView: its content with a small text badge, which
// AutoHide hides while the text is empty or "0".
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class BadgeView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), "0", propertyChanged: OnBadgeChanged);

        public static readonly BindableProperty AutoHideProperty =
            BindableProperty.Create(nameof(AutoHide), typeof(bool), typeof(BadgeView), false, propertyChanged: OnBadgeChanged);

        /// <summary>
        /// Xamarin.CommunityToolkit's BadgeView can animate the badge and place it through
        /// IsAnimated and BadgePosition; this stub has neither, so its badge always sits at the top
        /// end and shows or hides at once.
        /// </summary>
        private readonly Label _badge = new Label { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };

        public BadgeView()
        {
            _badge.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Content = _badge;
            UpdateBadge();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool AutoHide
        {
            get => (bool)GetValue(AutoHideProperty);
            set => SetValue(AutoHideProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ContentProperty.PropertyName && Content != null && Content != _badge && Content is not Grid { StyleId: nameof(BadgeView) })
            {
                var content = Content;
                Content = new Grid { StyleId = nameof(BadgeView), Children = { content, _badge } };
            }
        }

        private static void OnBadgeChanged(BindableObject bindable, object oldValue, object newValue) => ((BadgeView)bindable).UpdateBadge();

        private void UpdateBadge() => _badge.IsVisible = !AutoHide || !(string.IsNullOrEmpty(Text) || Text == "0");
    }
}
