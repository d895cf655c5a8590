/*
 * Popup page whose base class is given AddIssueCommentViewModel; its own code only loads its XAML.
 */
using Presentation.ViewModel.Issue.Detail;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.Detail
{
    public partial class IssueDetailAddCommentPopupPage : BasePopupPage<AddIssueCommentViewModel>
    {
	    public IssueDetailAddCommentPopupPage()
		{
			// Builds the controls declared in this page's XAML.
			InitializeComponent ();
		}
    }
}
