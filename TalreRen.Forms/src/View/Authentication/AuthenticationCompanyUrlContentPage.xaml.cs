/*
 * Code-behind for a XAML page that builds its compiled markup on construction and takes its banner
 * layout from a base page typed with the company-URL authentication view model.
 */
using TalreRen.Forms.Resource;
using Presentation.ViewModel.Authentication;

using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.i18n;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Forms.View.Company;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.CommunityToolkit.Behaviors;

namespace TalreRen.Forms.View.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthenticationCompanyUrlContentPage : BaseWithBannerContentPage<AuthenticationCompanyUrlViewModel>
    {
        public AuthenticationCompanyUrlContentPage()
        {
            // Builds the visual tree from the XAML compiled at build time; elements named in the
            // markup stay null until this call returns.
            InitializeComponent();
        }
    }
}
