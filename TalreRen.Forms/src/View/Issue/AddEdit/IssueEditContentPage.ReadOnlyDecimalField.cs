/*
 * Builds the data template for a read-only decimal field on the issue edit page: a single-line
 * text editor inside a styled container, with its text, label, mandatory flag and validation
 * helper bound to the field's view model and editing turned off.
 */
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;


namespace TalreRen.Forms.View.Issue.AddEdit {
    public partial class IssueEditContentPage {
        private DataTemplate CreateReadOnlyDecimalFieldTemplate() {
            // The factory runs each time the template is instantiated, so every field gets its own
            // container and editor.
            return new DataTemplate(() => {
                var container = new BaseContentView<IssueEditReadOnlyDecimalFieldViewModel> {
                    Style = FindStaticStyle("IssueFieldContainerViewStyle")
                };

                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, nameof(IssueEditReadOnlyDecimalFieldViewModel.Value));
                // Both the read-only flag and the disabled state are set, so the value is shown
                // but cannot be focused or edited.
                editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                editor.IsEnabled = false;
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(IssueEditReadOnlyDecimalFieldViewModel.FieldLabel));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(IssueEditReadOnlyDecimalFieldViewModel.IsMandatory));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ValidationHelperProperty, nameof(IssueEditReadOnlyDecimalFieldViewModel.ValueRule));

                container.Content = editor;
                return container;
            });
        }
    }
}
