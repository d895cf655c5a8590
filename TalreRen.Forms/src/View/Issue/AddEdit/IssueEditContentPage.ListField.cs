/*
 * Builds the data template for list-type issue fields. Each item is a single-line text editor
 * bound to its IssueEditListFieldViewModel and wrapped in a styled container; the value cannot be
 * typed and changes only through the tap command.
 */
namespace TalreRen.Forms.View.Issue.AddEdit {
    using Presentation.ViewModel.Issue;
    using Presentation.ViewModel.Issue.AddEdit.Field;
    using TalreRen.Forms.View.Base;
    using TalreRen.Toolkit.XF.Controls.Field;
    using Xamarin.Forms;

    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel> {
        private DataTemplate CreateListFieldTemplate() {
            // The factory runs once per item. The bindings name no source, so they resolve against
            // each item's BindingContext.
            return new DataTemplate(() => {
                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditListFieldViewModel.Value));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.AssistiveTextProperty, nameof(IssueEditListFieldViewModel.RequiredParentFieldLabel));
                // This is set directly rather than bound, so the field is always read-only here.
                // Value changes go through the tap command bound below.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                // When IsEditable is false the whole editor is disabled, not just read-only.
                editor.SetBinding(VisualElement.IsEnabledProperty, nameof(IssueEditListFieldViewModel.IsEditable));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueEditListFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueEditListFieldViewModel.IsMandatory));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, nameof(IssueEditListFieldViewModel.ChangeValueCommand));

                var container = new BaseContentView<IssueEditListFieldViewModel>();
                container.Style = FindStyle("IssueFieldContainerViewStyle");
                container.Content = editor;
                return container;
            });
        }
    }
}
