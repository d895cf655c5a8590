/*
 * Page whose layout is declared in XAML, typed to IssueSummaryListViewModel through the generic
 * BaseContentPage.
 */
using Presentation.ViewModel.PlanViewer.SummaryList;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.PlanViewer.SummaryList
{
    public partial class IssueSummaryListContentPage : BaseContentPage<IssueSummaryListViewModel>
    {
        public IssueSummaryListContentPage()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
