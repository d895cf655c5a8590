/*
 * Popup page whose base popup page class is given the edit-form display settings view model as its
 * type parameter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Settings.DisplaySettings
{
    public partial class EditFormDisplaySettingsPopupPage : Base.BasePopupPage<Presentation.ViewModel.Settings.DisplaySettings.EditFormDisplaySettingsViewModel>
    {
        public EditFormDisplaySettingsPopupPage()
        {
            // Loads the page's XAML-defined layout, which must happen before any named XAML
            // elements are used.
            InitializeComponent();
        }
    }
}
