using Xamarin.Forms;

namespace TalreRen.Forms.View.UnifiedSearch
{
    /// <summary>
    /// The criteria block of a unified search view, headed by its title.
    /// </summary>
    public class BaseUnifiedSearchContentView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
            typeof(BaseUnifiedSearchContentView), default(string),
            propertyChanged: (b, o, n) => ((Label) ((BaseUnifiedSearchContentView) b).Content).Text = (string) n);

        public BaseUnifiedSearchContentView()
        {
            Content = new Label();
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }
}
