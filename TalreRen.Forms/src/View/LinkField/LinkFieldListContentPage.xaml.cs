/*
 * Code-behind for a XAML page whose markup is compiled ahead of time.
 */
namespace TalreRen.Forms.View.LinkField
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkFieldListContentPage
    {
        public LinkFieldListContentPage()
        {
            // Builds the page's controls from its XAML; without this call the markup is never
            // loaded.
            this.InitializeComponent();
        }
    }
}
