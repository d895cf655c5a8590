/*
 * Code-behind for a popup page typed to IssueFieldTemplatePickerViewModel through BasePopupPage;
 * it only loads its XAML layout.
 */
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Issue
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IssueFieldTemplatePickerPopupPage : BasePopupPage<IssueFieldTemplatePickerViewModel>
    {
        public IssueFieldTemplatePickerPopupPage()
        {
            // Creates the controls declared in the XAML; they do not exist until this call runs.
            InitializeComponent();
        }
    }
}
