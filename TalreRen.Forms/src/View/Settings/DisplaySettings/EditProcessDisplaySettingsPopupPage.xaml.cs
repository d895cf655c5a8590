/*
 * Code-behind for a popup page whose generic base is typed with the view model for editing process
 * display settings.
 */
using Presentation.ViewModel.Settings.DisplaySettings;
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.Settings.DisplaySettings
{
    public partial class EditProcessDisplaySettingsPopupPage
        : BasePopupPage<EditProcessDisplaySettingsViewModel>
    {
        public EditProcessDisplaySettingsPopupPage()
        {
            // Builds the controls declared in the paired XAML; they are not available before this
            // call.
            InitializeComponent();
        }
    }
}
