/*
 * Code-behind for a XAML page typed to IssueReferenceListViewModel through its generic base page.
 */
using Presentation.ViewModel.LinkField.Reference;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.LinkField.Reference;

public partial class IssueReferenceListContentPage : BaseContentPage<IssueReferenceListViewModel>
{
    /// <summary>
    /// InitializeComponent builds the controls declared in the matching XAML markup.
    /// </summary>
    public IssueReferenceListContentPage()
        => InitializeComponent();
}
