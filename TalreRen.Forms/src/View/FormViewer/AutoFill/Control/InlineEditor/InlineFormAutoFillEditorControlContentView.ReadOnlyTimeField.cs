/*
 * Builds, in code, the view tree for a read-only time field. A single-line text editor shows the
 * field's value, label and mandatory flag. A wrapper holds that editor, and a root view typed for
 * the read-only time field view model holds the wrapper. The editor takes its binding context from
 * its nearest wrapper ancestor, so all its bindings resolve against the wrapper's context.
 */
using TalreRen.Forms.View.Base;

using Presentation.ViewModel.FormViewer.AutoFill.Field;

using TalreRen.Forms.Controls.Field;

using TalreRen.Toolkit.XF.Controls.Field;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor {
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel> {
        /// <summary>Builds the content of the template for a read-only time field.</summary>
        private static object CreateReadOnlyTimeFieldEditorContent() {
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // Takes the context from the nearest AutoFillFieldEditorWrapperContentView ancestor,
            // so the Value, FieldLabel and IsMandatory bindings below resolve against the
            // wrapper's object.
            fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding(nameof(FormAutoFillReadOnlyTimeFieldViewModel.Value)));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding(nameof(FormAutoFillReadOnlyTimeFieldViewModel.FieldLabel)));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding(nameof(FormAutoFillReadOnlyTimeFieldViewModel.IsMandatory)));
            // Read-only is set as a fixed value rather than bound, because this template only
            // serves read-only time fields.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            // The markup extension is used outside XAML, so ProvideValue is called directly with a
            // null service provider to get the converter.
            var converter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

            var wrapper = new AutoFillFieldEditorWrapperContentView();
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
            // The converter turns the view model's Behavior into the wrapper's editability-check
            // command.
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding(nameof(FormAutoFillReadOnlyTimeFieldViewModel.Behavior), converter: converter));
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);
            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

            // The root's binding context flows to the wrapper, and through the ancestor binding
            // above, on to the editor.
            var root = new BaseContentView<FormAutoFillReadOnlyTimeFieldViewModel>();
            root.SetValue(ContentView.ContentProperty, wrapper);
            return root;
        }
    }
}
