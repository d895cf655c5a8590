/*
 * Builds data templates that show a date or date-time field of the issue edit view as a read-only
 * single-line text editor. Each template wraps the editor in a container typed to its field view
 * model and applies the shared field container style. The editor shows the view model's Date or
 * DateTime value, with the label and mandatory flag taken from the base field view model.
 */
using Autofac;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
    {
        private const string IssueFieldContainerViewStyleKey = "IssueFieldContainerViewStyle";

        private DataTemplate CreateReadOnlyDateFieldTemplate()
        {
            // The factory runs for each created item, so every field gets its own container and
            // editor.
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<IssueEditReadOnlyDateFieldViewModel>();
                container.Style = FindFieldContainerStyle();
                container.Content = CreateReadOnlyFieldEditor(nameof(IssueEditReadOnlyDateFieldViewModel.Date));
                return container;
            });
        }

        private DataTemplate CreateReadOnlyDateTimeFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<IssueEditReadOnlyDateTimeFieldViewModel>();
                container.Style = FindFieldContainerStyle();
                container.Content = CreateReadOnlyFieldEditor(nameof(IssueEditReadOnlyDateTimeFieldViewModel.DateTime));
                return container;
            });
        }

        private static SingleLineTextBasedFieldEditorContentView CreateReadOnlyFieldEditor(string readOnlyTextPath)
        {
            var editor = new SingleLineTextBasedFieldEditorContentView();
            // The path is resolved against the inherited binding context, which is the field view
            // model.
            editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, readOnlyTextPath);
            editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            // Disabling the editor as well as marking it read-only blocks any user interaction
            // with it.
            editor.SetValue(VisualElement.IsEnabledProperty, false);
            editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, nameof(BaseIssueEditFieldViewModel.FieldLabel));
            editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, nameof(BaseIssueEditFieldViewModel.IsMandatory));
            return editor;
        }
    }
}
