/*
 * Code-behind for a XAML page whose generic base page type takes CreditListViewModel.
 */
using Presentation.ViewModel.About.Credit;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.About.Credit
{
    public partial class CreditListContentPage : BaseContentPage<CreditListViewModel>
    {
        public CreditListContentPage()
        {
            // Builds the controls declared in this page's XAML, so it must run before they are
            // used.
            InitializeComponent();
        }
    }
}
