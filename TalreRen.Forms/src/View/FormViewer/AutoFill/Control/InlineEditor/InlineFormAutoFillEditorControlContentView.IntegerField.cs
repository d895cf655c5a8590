/*
 * Builds the view tree that shows an integer field inside the inline auto-fill editor. A typed
 * content view holds a wrapper, and the wrapper hosts a single-line text editor. The wrapper turns
 * the field's Behavior into commands through converters and takes its enabled state from
 * IsEditable.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel>
    {
        #region Method Implementation

        /// <summary>
        /// Each call builds new view instances, so no part of the tree is shared between callers.
        /// </summary>
        private static object LoadIntegerFieldTemplate()
        {
            var integerFieldView = new BaseContentView<FormAutoFillIntegerFieldViewModel>();
            var wrapper = new AutoFillFieldEditorWrapperContentView();
            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();

            wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
            // Both commands come from the same Behavior value and differ only in the converter
            // applied to it.
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior", converter: new AutoFillBehaviorSwitchValueCommandConverter()));
            wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
            wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

            // The FindAncestor lookup only finds the wrapper once the editor is placed inside it,
            // which happens further down.
            fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
            // Read-only is set as a fixed value, not bound, so the value is shown but not typed
            // into here.
            fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

            wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
            // The wrapper inherits this view's binding context, so the paths bound above are
            // resolved against it.
            integerFieldView.SetValue(ContentView.ContentProperty, wrapper);
            return integerFieldView;
        }

        #endregion
    }
}
