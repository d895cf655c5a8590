/*
 * Defines a popup page with build-time compiled XAML, whose generic base is tied to the
 * mentioned-user list view model.
 */
using Presentation.ViewModel.Form;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Form;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FormCommentMentionedUserListPopupPage : BasePopupPage<
    FormCommentMentionedUserListViewModel
>
{
    public FormCommentMentionedUserListPopupPage()
    {
        // Builds the elements declared in this page's XAML.
        InitializeComponent();
    }
}
