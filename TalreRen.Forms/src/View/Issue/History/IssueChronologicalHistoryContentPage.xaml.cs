/*
 * Code-behind for a Xamarin.Forms page with build-time compiled XAML, tied to
 * IssueChronologicalHistoryViewModel through its generic base page.
 */
using Presentation.ViewModel.Issue.History;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueChronologicalHistoryContentPage : BaseContentPage<IssueChronologicalHistoryViewModel>
    {
        public IssueChronologicalHistoryContentPage()
        {
            // Builds the controls declared in the XAML, which are not available before this call.
            InitializeComponent();
        }
    }
}
