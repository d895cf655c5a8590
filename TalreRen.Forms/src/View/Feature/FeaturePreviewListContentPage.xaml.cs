/*
 * Code-behind for a XAML page typed to FeaturePreviewListViewModel through its generic base page;
 * it only loads the page's markup.
 */
using TalreRen.Forms.View.Base;

using Presentation.ViewModel.Feature;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Feature
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeaturePreviewListContentPage : BaseContentPage<FeaturePreviewListViewModel>
    {
        public FeaturePreviewListContentPage()
        {
            // Builds the controls declared in the compiled XAML; they stay null until this runs.
            InitializeComponent();
        }

    }
}
