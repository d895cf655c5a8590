using Common.IoC.Contract;
using Presentation.Contract;
using Presentation.ViewModel.LinkField.ViewEdit;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    public partial class ViewEditAllTypeLinkContentPage : BaseWithBannerContentPage<ViewEditAllTypeLinkViewModel>
    {
        /// <summary>
        /// Page for viewing and editing links of every type; the generic argument binds it to
        /// ViewEditAllTypeLinkViewModel through the bannered base page.
        /// </summary>
        public ViewEditAllTypeLinkContentPage()
        {
            // Loads the XAML layout, so named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
