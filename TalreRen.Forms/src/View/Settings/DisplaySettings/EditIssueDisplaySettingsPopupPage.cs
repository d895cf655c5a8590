/*
 * Popup page typed through its base class to EditIssueDisplaySettingsViewModel, with layout
 * defined in markup.
 */
namespace TalreRen.Forms.View.Settings.DisplaySettings
{
	public partial class EditIssueDisplaySettingsPopupPage : global::TalreRen.Forms.View.Base.BasePopupPage<Presentation.ViewModel.Settings.DisplaySettings.EditIssueDisplaySettingsViewModel>
	{
		public EditIssueDisplaySettingsPopupPage()
		{
			// Builds the controls declared in the page's XAML partial class.
			InitializeComponent();
		}
	}
}
