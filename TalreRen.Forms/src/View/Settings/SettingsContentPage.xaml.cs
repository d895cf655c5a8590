/*
 * Xamarin.Forms page whose base class is typed to SettingsViewModel; it only loads its XAML
 * layout.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Settings
{
    public partial class SettingsContentPage : BaseContentPage<SettingsViewModel>
    {
        public SettingsContentPage()
        {
            // Builds the controls declared in the page's XAML, so they exist before the page is
            // shown.
            InitializeComponent ();
        }
    }
}
