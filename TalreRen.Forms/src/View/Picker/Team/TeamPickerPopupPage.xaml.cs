/*
 * Code-behind for a popup page whose base class is typed to TeamPickerViewModel; the page's layout
 * lives in its XAML, which is compiled at build time.
 */
using Presentation.ViewModel.Picker.User;

using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Resources.FontIcon;

using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamPickerPopupPage : BasePopupPage<Presentation.ViewModel.Picker.Team.TeamPickerViewModel>
    {
        public TeamPickerPopupPage()
        {
            // Builds the controls declared in the paired XAML file, so nothing declared there
            // appears without this call.
            InitializeComponent();
        }
    }
}
