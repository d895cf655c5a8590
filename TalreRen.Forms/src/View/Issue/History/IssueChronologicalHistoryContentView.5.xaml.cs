using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Issue.History;
using Presentation.ViewModel.Common;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.View.Factory;
using TalreRen.Toolkit.XF.Core;

namespace TalreRen.Forms.View.Issue.History {
    public partial class IssueChronologicalHistoryContentView : BaseContentView<IssueChronologicalHistoryViewModel> {

    }

}
