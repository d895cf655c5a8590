/*
 * Compiled XAML content view for one issue comment in a collection, bound to an
 * IssueCommentViewModel through its generic base view.
 */
using Presentation.ViewModel.Issue.Detail;

using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.CollectionItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueCommentCollectionItemContentView : TalreRen.Forms.View.Base.BaseContentView<IssueCommentViewModel>
    {
        public IssueCommentCollectionItemContentView()
        {
            // Builds the XAML-defined child elements, so they exist before any use.
            this.InitializeComponent();
        }
    }
}
