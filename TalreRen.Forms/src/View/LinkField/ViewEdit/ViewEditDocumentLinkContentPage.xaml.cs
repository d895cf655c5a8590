/*
 * Declares a XAML-compiled page typed to ViewEditDocumentLinkViewModel through its generic banner
 * base; the constructor only loads the markup.
 */
using Autofac;

using Presentation.ViewModel.LinkField.ViewEdit;

using TalreRen.Forms.View.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.ViewEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewEditDocumentLinkContentPage : BaseWithBannerContentPage<ViewEditDocumentLinkViewModel>
    {
        public ViewEditDocumentLinkContentPage()
        {
            // Builds the controls declared in the XAML, so named elements exist only after this
            // call.
            this.InitializeComponent();
        }
    }
}
