/*
 * Builds the template for a date-time field on the issue edit page. Each view is a single-line
 * editor with fixed read-only text bound to the field's DateTime, wrapped in a styled container.
 * Its enabled state, label, mandatory flag and tap command come from the field view model.
 */
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit {
	public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel> {
		private DataTemplate CreateDateTimeFieldTemplate() {
			// The factory runs for each created item, so every field gets its own editor and
			// container.
			return new DataTemplate(() => {
				var editor = new SingleLineTextBasedFieldEditorContentView();
				editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditDateTimeFieldViewModel.DateTime));
				// Typing is turned off, so changes go through the tap command bound below.
				editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
				editor.SetBinding(VisualElement.IsEnabledProperty, nameof(BaseIssueEditFieldViewModel.IsEditable));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseIssueEditFieldViewModel.FieldLabel));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseIssueEditFieldViewModel.IsMandatory));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(IssueEditDateTimeFieldViewModel.ChangeDateTimeCommand));

				var container = new BaseContentView<IssueEditDateTimeFieldViewModel>();
				container.Style = FindStyle("IssueFieldContainerViewStyle");
				container.SetValue(ContentView.ContentProperty, editor);
				return container;
			});
		}
	}
}
