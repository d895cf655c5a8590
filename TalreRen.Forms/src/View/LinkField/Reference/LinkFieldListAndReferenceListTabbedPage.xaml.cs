/*
 * Tabbed page for the link-field and reference-list view model that passes its view activator
 * resolver down to the embedded reference-list page once the page joins the navigation stack.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.LinkField.Reference;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicationService.Navigation.Resolver;

namespace TalreRen.Forms.View.LinkField.Reference
{
    public partial class LinkFieldListAndReferenceListTabbedPage : BaseTabbedPage<LinkFieldListAndReferenceListViewModel>
    {
        public IViewActivatorResolver ViewActivatorResolver { get; set; }

        public LinkFieldListAndReferenceListTabbedPage()
        {
            this.InitializeComponent();
        }

        public override void OnAddedToNavigationStack()
        {
            base.OnAddedToNavigationStack();
            // The resolver is copied once, here, so it must be assigned before the page is added
            // to the navigation stack; setting it later does not reach the child page.
            this.LinkReferenceListContentPage.ViewActivatorResolver = ViewActivatorResolver;
        }
    }
}
