using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
{
}
