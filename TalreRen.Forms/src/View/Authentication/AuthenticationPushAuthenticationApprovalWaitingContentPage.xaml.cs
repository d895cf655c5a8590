/*
 * Partial code-behind for a XAML page whose constructor only builds the layout declared in markup.
 */
using System.CodeDom.Compiler;
using Presentation.ViewModel.Authentication;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Authentication
{
    public partial class AuthenticationPushAuthenticationApprovalWaitingContentPage
    {
        public AuthenticationPushAuthenticationApprovalWaitingContentPage()
        {
            // Generated from the XAML; named elements exist only after this call returns.
            InitializeComponent();
        }
    }
}
