/*
 * Binds the generic unified-search picker backdrop page to the issue picker, issue summary and
 * issue search view models, and loads its XAML layout.
 */
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Picker.Issue;
using Presentation.ViewModel.UnifiedSearch;

namespace TalreRen.Forms.View.Picker.Issue
{
	public partial class IssuePickerBackdropContentPage : BaseUnifiedSearchPickerBaseBackdropContentPage<IssuePickerViewModel, IssueSummaryViewModel, IssueUnifiedSearchViewModel>
	{
		public IssuePickerBackdropContentPage ()
		{
			// Builds the controls declared in the paired XAML file, so named elements exist only
			// after this call.
			InitializeComponent ();
		}
	}
}
