using Presentation.ViewModel.Issue;

namespace TalreRen.Forms.View.Issue.AddEdit;

public partial class IssueEditContentPage : Base.BaseContentPage<IssueEditViewModel>
{
}
