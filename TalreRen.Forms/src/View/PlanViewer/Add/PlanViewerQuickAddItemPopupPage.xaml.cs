/*
 * Popup page code-behind whose XAML is compiled at build time, with the quick-add item view model
 * as its base type argument.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Add
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanViewerQuickAddItemPopupPage : BasePopupPage<Presentation.ViewModel.PlanViewer.Add.PlanViewerQuickAddItemViewModel>
    {

        /// <summary>
        /// InitializeComponent builds the controls declared in the XAML, so code using them must
        /// run after it.
        /// </summary>
        public PlanViewerQuickAddItemPopupPage() { InitializeComponent(); }
    }
}
