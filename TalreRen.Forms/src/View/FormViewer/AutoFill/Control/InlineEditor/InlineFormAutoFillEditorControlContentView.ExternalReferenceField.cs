/*
 * Builds, in code, the view tree for an auto-fill external reference field: a wrapper view hosting
 * a single-line text editor that shows the field's value, label and mandatory flag. Both the
 * wrapper and the editor are set read-only, and the editor is also disabled, so the value is
 * displayed but cannot be edited.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel>
    {
        /// <summary>
        /// Each call creates a new, independent view tree and returns its root typed as object.
        /// </summary>
        private static object LoadExternalReferenceFieldTemplate()
        {
            var root = new BaseContentView<FormAutoFillExternalReferenceFieldViewModel>();

            var editorWrapper = new AutoFillFieldEditorWrapperContentView();
            editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
            // The "Behavior" path resolves against the wrapper's inherited binding context, and
            // the converter turns that value into the editability command.
            editorWrapper.SetBinding(
                AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            fieldEditor.SetBinding(
                BindableObject.BindingContextProperty,
                new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
            fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);

            editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
            root.SetValue(ContentView.ContentProperty, editorWrapper);
            return root;
        }
    }
}
