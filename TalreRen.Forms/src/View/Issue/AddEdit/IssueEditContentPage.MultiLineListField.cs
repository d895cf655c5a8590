/*
 * Builds the data template that shows a list field of the issue edit form as a read-only
 * multi-line editor, bound by property name to the item's list-field view model.
 */
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit
{
	public partial class IssueEditContentPage : Base.BaseContentPage<IssueEditViewModel>
	{
		private DataTemplate CreateMultiLineListFieldTemplate()
		{
			// Xamarin.Forms calls this factory once for each templated item, so every field gets
			// its own container and editor.
			return new DataTemplate(() =>
			{
				var container = new Base.BaseContentView<IssueEditListFieldViewModel>
				{
					Style = FindStyle("IssueFieldContainerViewStyle")
				};

				var editor = new MultiLineTextBasedFieldEditorContentView();
				// The binding paths resolve against the BindingContext that the editor inherits
				// from the container.
				editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditListFieldViewModel.Value));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.AssistiveTextProperty, nameof(IssueEditListFieldViewModel.RequiredParentFieldLabel));
				// The text can't be typed, so the value changes only through the bound tap
				// command.
				editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
				editor.SetBinding(VisualElement.IsEnabledProperty, nameof(IssueEditListFieldViewModel.IsEditable));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueEditListFieldViewModel.FieldLabel));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueEditListFieldViewModel.IsMandatory));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(IssueEditListFieldViewModel.ChangeValueCommand));

				container.Content = editor;
				return container;
			});
		}
	}
}
