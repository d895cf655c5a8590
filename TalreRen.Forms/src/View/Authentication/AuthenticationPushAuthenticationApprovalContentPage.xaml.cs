/*
 * Xamarin.Forms page code-behind that passes AuthenticationPushAuthenticationApprovalViewModel as
 * the type argument of BaseContentPage.
 */
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Effects;
using Presentation.ViewModel.Authentication;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Authentication;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AuthenticationPushAuthenticationApprovalContentPage : BaseContentPage<AuthenticationPushAuthenticationApprovalViewModel>
{
    public AuthenticationPushAuthenticationApprovalContentPage()
    {
        // Builds the controls declared in the paired XAML, which XamlCompilation compiles at build
        // time.
        InitializeComponent();
    }
}
