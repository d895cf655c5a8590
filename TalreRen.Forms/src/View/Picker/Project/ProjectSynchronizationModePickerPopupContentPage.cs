/*
 * Binds the project synchronization-mode picker view model and its option type to a bottom-sheet
 * style popup page.
 */
namespace TalreRen.Forms.View.Picker.Project
{
	using Presentation.ViewModel.Picker.Project;

	public class ProjectSynchronizationModePickerPopupContentPage : BaseBottomSheetStylePickerPopupPage<ProjectSynchronizationModePickerViewModel, ProjectSynchronizationModePickerPopupContentView, ProjectSynchronizationModePickerViewModel.ProjectSynchronizationModeOption>
	{
		/// <summary>
		/// Builds a new content view on every call, so no view instance is reused between calls.
		/// </summary>
		protected override ProjectSynchronizationModePickerPopupContentView CreatePickingContentView()
		{
			return new ProjectSynchronizationModePickerPopupContentView();
		}
	}
}
