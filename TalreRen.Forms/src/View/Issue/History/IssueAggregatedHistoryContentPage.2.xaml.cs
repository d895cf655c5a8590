/*
 * Xamarin.Forms code-behind for a page whose base class is typed by
 * IssueAggregatedHistoryViewModel.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<Presentation.ViewModel.Issue.History.IssueAggregatedHistoryViewModel>
    {
        public IssueAggregatedHistoryContentPage()
        {
            // Loads the controls declared in this page's XAML.
            InitializeComponent();
        }
    }
}
