using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch
{
    /// <summary>
    /// The criteria block of a unified search view, headed by its title: the enabled filters, each
    /// shown through its filter view, and the add, reset and manage-bookmarks actions.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseUnifiedSearchContentView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string),
            typeof(BaseUnifiedSearchContentView), default(string));

        public BaseUnifiedSearchContentView()
        {
            InitializeComponent();
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }
}
