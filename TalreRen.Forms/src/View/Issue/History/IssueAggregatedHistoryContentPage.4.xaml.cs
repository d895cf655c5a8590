/*
 * Constructs a page typed to IssueAggregatedHistoryViewModel through BaseContentPage, building its
 * XAML content first and then calling InitLayout.
 */
using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.Listener;
using TalreRen.Forms.Resources;
using TalreRen.Forms.Services;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel>
    {
        public IssueAggregatedHistoryContentPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the elements declared in the XAML already exist
            // when it is called.
            InitLayout();
        }
    }
}
