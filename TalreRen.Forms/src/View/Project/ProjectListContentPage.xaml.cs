/*
 * Code-behind for a compiled XAML page whose generic base page ties it to ProjectListViewModel.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Project;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectListContentPage : BaseWithBannerContentPage<ProjectListViewModel>
    {
        public ProjectListContentPage()
        {
            // Builds the elements declared in the page's XAML; without this call the page shows
            // none of them.
            InitializeComponent();
        }
    }
}
