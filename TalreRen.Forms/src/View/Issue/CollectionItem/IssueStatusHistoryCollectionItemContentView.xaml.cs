/*
 * Code-behind for a content view whose XAML is compiled at build time and whose base class is
 * typed to IssueStatusHistoryViewModel.
 */
using Presentation.ViewModel.Issue.Detail;

using TalreRen.Forms.Controls;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TalreRen.Forms.View.Issue.CollectionItem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueStatusHistoryCollectionItemContentView : BaseContentView<IssueStatusHistoryViewModel>
    {
        public IssueStatusHistoryCollectionItemContentView()
        {
            // Builds the XAML-declared elements; this must run before any of those elements are
            // accessed.
            InitializeComponent();
        }
    }
}
