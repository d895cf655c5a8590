/*
 * Wraps markup-nested content in an inner container: the ContentProperty attribute routes child
 * elements to FilterView, which passes them into FilterContentView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ContentProperty(nameof(FilterView))]
    public partial class BaseFilterContentView : ContentView
    {
        public BaseFilterContentView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Stores nothing itself; it reads and writes the inner view's Content, which exists only
        /// after InitializeComponent runs.
        /// </summary>
        public Xamarin.Forms.View FilterView { get => this.FilterContentView.Content; set => this.FilterContentView.Content = value; }
    }
}
