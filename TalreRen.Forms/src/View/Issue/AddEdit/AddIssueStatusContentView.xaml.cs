/*
 * Code-behind for a compiled XAML content view whose generic base is typed to
 * AddIssueStatusViewModel.
 */
using Presentation.ViewModel.Issue;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddIssueStatusContentView : BaseContentView<AddIssueStatusViewModel>
    {
        public AddIssueStatusContentView()
        {
            // Builds the elements declared in the XAML, so they exist once construction finishes.
            InitializeComponent();
        }
    }
}
