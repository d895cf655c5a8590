using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

[XamlFilePath("View/Issue/AddEdit/AutoFill/IssueAutoFillEditorContentPage.xaml")]
public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
{
}
