/*
 * Builds the data template that shows a user-list auto-fill field as a read-only single-line text
 * editor inside an auto-fill wrapper view. The wrapper binds to the field's behavior and
 * editability, and the editor borrows the wrapper's binding context, so both views resolve against
 * the same field view model.
 */
#region

using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
{
    private static DataTemplate CreateUserListFieldTemplate()
    {
        return new DataTemplate(() =>
        {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // The editor is placed inside the wrapper below, so this ancestor lookup finds that
            // wrapper and the editor's bindings resolve against the wrapper's context.
            fieldEditor.SetBinding(BindableObject.BindingContextProperty,
                new Binding("BindingContext",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor,
                        typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
                nameof(IssueAutoFillUserListFieldViewModel.Value));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty,
                nameof(IssueAutoFillUserListFieldViewModel.FieldLabel));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
                nameof(IssueAutoFillUserListFieldViewModel.IsMandatory));
            // Set once rather than bound, so the editor stays read-only whatever the view model
            // holds; whether the field can be used is governed by the wrapper's IsEnabled binding
            // instead.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty,
                nameof(BaseIssueAutoFillFieldViewModel.Behavior));
            // Both commands are produced from the same Behavior object through converters, so
            // replacing Behavior refreshes both commands together.
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
                new Binding(nameof(BaseIssueAutoFillFieldViewModel.Behavior),
                    converter: new AutoFillBehaviorSwitchValueCommandConverter()));
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding(nameof(BaseIssueAutoFillFieldViewModel.Behavior),
                    converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            wrapper.SetBinding(VisualElement.IsEnabledProperty,
                nameof(BaseIssueAutoFillFieldViewModel.IsEditable));
            // Set after the editor's bindings are configured so the wrapper hosts the finished
            // editor.
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            // The typed base view supplies the item context that flows down to the wrapper's
            // bindings.
            return new BaseContentView<IssueAutoFillUserListFieldViewModel>
            {
                Content = wrapper
            };
        });
    }
}
