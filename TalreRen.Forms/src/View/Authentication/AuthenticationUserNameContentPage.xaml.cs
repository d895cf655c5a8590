/*
 * Page code-behind whose base page is typed with AuthenticationUserNameViewModel.
 */
namespace TalreRen.Forms.View.Authentication;

using Presentation.ViewModel.Authentication;
using TalreRen.Forms.View.Base;

public partial class AuthenticationUserNameContentPage : BaseWithBannerContentPage<AuthenticationUserNameViewModel>
{
	public AuthenticationUserNameContentPage()
	{
		// Builds the controls declared in the paired XAML file.
		InitializeComponent();
	}
}
