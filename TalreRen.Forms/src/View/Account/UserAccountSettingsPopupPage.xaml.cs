/*
 * Defines a popup page typed by UserAccountSettingsViewModel through BasePopupPage, whose
 * constructor only builds the controls declared in its build-time compiled XAML.
 */
using Presentation.ViewModel.Account;
using TalreRen.Forms.View.Base;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAccountSettingsPopupPage : BasePopupPage<UserAccountSettingsViewModel>
    {
        public UserAccountSettingsPopupPage()
        {
            InitializeComponent();
        }
    }
}
