/*
 * Code-behind page typed to SelectedIssueListViewModel through its generic base page.
 */
using TalreRen.Forms.View.Base;

namespace TalreRen.Forms.View.LinkField.Add.Item {
	public partial class SelectedIssueListContentPage : BaseContentPage<global::Presentation.ViewModel.LinkField.Add.Item.SelectedIssueListViewModel> {
		public SelectedIssueListContentPage() {
			// Builds the controls declared in the matching XAML file.
			this.InitializeComponent();
		}
	}
}
