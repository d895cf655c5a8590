// Stands in for Xamarin.CommunityToolkit's Expander: a header that shows or hides its content when
// tapped.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum ExpandState
    {
        Expanding,
        Expanded,
        Collapsing,
        Collapsed
    }

    /// <summary>
    /// Stacks Header over the content. The content is Content, or else made from ContentTemplate
    /// the first time the expander opens; it is shown while IsExpanded.
    /// </summary>
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), null, propertyChanged: OnPartChanged);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null, propertyChanged: OnPartChanged);

        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(Expander), null, propertyChanged: OnPartChanged);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: OnPartChanged);

        public static readonly BindableProperty StateProperty =
            BindableProperty.Create(nameof(State), typeof(ExpandState), typeof(Expander), ExpandState.Collapsed, BindingMode.OneWayToSource);

        private readonly TapGestureRecognizer _headerTap;

        public Expander()
        {
            Spacing = 0;
            _headerTap = new TapGestureRecognizer();
            _headerTap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public ExpandState State
        {
            get => (ExpandState)GetValue(StateProperty);
            private set => SetValue(StateProperty, value);
        }

        private static void OnPartChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is View oldHeader)
            {
                oldHeader.GestureRecognizers.Remove(((Expander)bindable)._headerTap);
            }

            ((Expander)bindable).Update();
        }

        private void Update()
        {
            if (IsExpanded && Content == null && ContentTemplate != null)
            {
                Content = (View)ContentTemplate.CreateContent();
                return;
            }

            Children.Clear();
            if (Header != null)
            {
                if (!Header.GestureRecognizers.Contains(_headerTap))
                {
                    Header.GestureRecognizers.Add(_headerTap);
                }

                Children.Add(Header);
            }

            if (IsExpanded && Content != null)
            {
                Children.Add(Content);
            }

            // There is no animation here, so State jumps straight to Expanded or Collapsed and
            // never takes Expanding or Collapsing, which the toolkit's Expander reports while it
            // animates.
            State = IsExpanded ? ExpandState.Expanded : ExpandState.Collapsed;
        }
    }
}
