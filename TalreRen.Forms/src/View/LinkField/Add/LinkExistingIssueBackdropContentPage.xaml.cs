/*
 * Backdrop page for linking an existing issue, which fills the generic base with issue types and
 * gives it a selector for the issue search view model.
 */
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.UnifiedSearch;

namespace TalreRen.Forms.View.LinkField.Add
{
    public partial class LinkExistingIssueBackdropContentPage : BaseLinkExistingItemBackdropContentPage<LinkExistingIssueViewModel, IssueSummaryViewModel, IssueUnifiedSearchViewModel>
    {
        public LinkExistingIssueBackdropContentPage()
            : base(x => x.ViewModel.IssueUnifiedSearchViewModel)
        {
            // Loads the layout declared in the matching XAML file.
            InitializeComponent();
        }
    }
}
