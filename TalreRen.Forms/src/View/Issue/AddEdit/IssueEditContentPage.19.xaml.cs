using Presentation.ViewModel.Issue;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Issue.AddEdit
{
	public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
	{
	}
}
