/*
 * Builds a Xamarin.Forms data template that shows an auto-filled time field as a read-only
 * single-line text editor. Each created item nests the editor inside an auto-fill wrapper, and the
 * wrapper inside a view typed for the read-only time field view model. The editor takes its
 * binding context from the nearest wrapper ancestor, so its bindings resolve against the wrapper's
 * binding context.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill {
    
    
    /// <summary>
    /// Represents a form for editing an issue with provided auto-fills.
    /// </summary>
    public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel> {
        
        /// <summary>
        /// Creates the template that shows a read-only time field of an auto-filled issue.
        /// </summary>
        private static DataTemplate CreateReadOnlyTimeFieldTemplate() {
            return new DataTemplate(() => {
                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                // This relative source resolves only once the editor sits under a wrapper in the
                // visual tree.
                fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding(
                    "BindingContext",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                // The field's Value is shown as the editor's read-only text.
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // Read-only is fixed here rather than bound, matching the wrapper below.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
                
                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                // The converter turns the context's Behavior into the command the wrapper uses to
                // check whether the field may be edited.
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding(
                    "Behavior",
                    converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
                
                var view = new BaseContentView<IssueAutoFillReadOnlyTimeFieldViewModel>();
                view.SetValue(ContentView.ContentProperty, wrapper);
                return view;
            });
        }
    }
}
