/*
 * Page code-behind that only loads its XAML markup; the generic base class supplies the view model
 * type.
 */
using Presentation.ViewModel.Authentication;
using ReactiveUI;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Authentication;

public partial class AuthenticationPasscodeContentPage : BaseWithBannerContentPage<AuthenticationPasscodeViewModel>
{
    public AuthenticationPasscodeContentPage()
    {
        // Builds the XAML-declared controls, so it must run before any code uses them.
        InitializeComponent();
    }
}
