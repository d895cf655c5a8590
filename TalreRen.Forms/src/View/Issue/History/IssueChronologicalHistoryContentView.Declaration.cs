using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueChronologicalHistoryContentView : BaseContentView<IssueChronologicalHistoryViewModel>
    {
    }
}
