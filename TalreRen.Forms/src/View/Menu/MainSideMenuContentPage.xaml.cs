/*
 * Side-menu page compiled from XAML and typed to MainSideMenuViewModel through its generic base
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.Menu;


namespace TalreRen.Forms.View.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainSideMenuContentPage
        : Base.BaseContentPage<
            MainSideMenuViewModel
            >
    {
        /// <summary>
        /// Builds the controls declared in the page's XAML markup.
        /// </summary>
        public MainSideMenuContentPage() => InitializeComponent();
    }
}
