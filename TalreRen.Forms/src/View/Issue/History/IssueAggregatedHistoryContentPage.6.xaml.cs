/*
 * Builds the aggregated issue history page on the generic base page typed to
 * IssueAggregatedHistoryViewModel, loading its XAML layout and then enabling back navigation.
 */
using Presentation.ViewModel.Generic;
using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.Helper;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueAggregatedHistoryContentPage : BaseContentPage<IssueAggregatedHistoryViewModel>
    {
		public IssueAggregatedHistoryContentPage()
		{
			// Creates the controls declared in the companion XAML, so it must run before anything
			// touches them.
			InitializeComponent();

			EnableBackButton();
		}
    }
}
