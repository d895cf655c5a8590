/*
 * Popup page typed to IssueCommentMentionedUserListViewModel through the generic BasePopupPage.
 */
using Presentation.ViewModel.Issue.Detail;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Issue.Detail;

public partial class IssueCommentMentionedUserListPopupPage : BasePopupPage<IssueCommentMentionedUserListViewModel>
{
    public IssueCommentMentionedUserListPopupPage ()
    {
        // Loads the controls declared in this partial class's markup.
        InitializeComponent ();
    }
}
