/*
 * Code-behind for a XAML page compiled at build time, deriving from a generic base page typed with
 * its view model.
 */
namespace TalreRen.Forms.View.Authentication
{
	using TalreRen.Forms.Resource;
	using TalreRen.Forms.View.Base;
	using TalreRen.Toolkit.XF.Behaviors;
	using TalreRen.Toolkit.XF.Controls;
	using TalreRen.Toolkit.XF.Effects;
	using Presentation.ViewModel.Authentication;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using FFImageLoading.Forms;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AuthenticationUserNamePasswordContentPage : BaseWithBannerContentPage<AuthenticationUserNamePasswordViewModel>
	{
		public AuthenticationUserNamePasswordContentPage()
		{
			// Builds the controls declared in the XAML; they stay null until this runs.
			this.InitializeComponent();
		}
	}
}
