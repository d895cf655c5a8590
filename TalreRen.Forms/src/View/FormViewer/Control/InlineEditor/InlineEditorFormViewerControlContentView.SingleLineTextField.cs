/*
 * Builds a new view tree for a single-line inline text field each time it is called and returns it
 * as an object. A holder view, styled by the "FieldContentView" dynamic resource, wraps a
 * single-line field editor. The editor's text, enabled state, label, mandatory flag and focus are
 * bound by path to the holder's inherited binding context. Two input-method behaviors, both bound
 * to the holder's ViewModel.TextInputMethod, are added to the editor's text input behaviors.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private static object LoadInlineTextFieldDataTemplate()
        {
            var bindingContextHolder = new BaseContentView<FormViewerInlineTextFieldViewModel>
            {
                StyleId = "This_FormViewerInlineTextFieldBindingContextHolder"
            };
            bindingContextHolder.SetDynamicResource(VisualElement.StyleProperty, "FieldContentView");

            var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
            // OneWay carries Text from the view model to the editor's read-only text only, so
            // edits are not written back through this binding.
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Text", BindingMode.OneWay);
            fieldEditor.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
            fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, "IsFocused");

            var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
            // The binding names the holder as its source because behaviors do not inherit a
            // binding context from the view they are attached to.
            textInputMethodBehavior.SetBinding(
                BaseInputMethodBehavior<InputView>.InputMethodProperty,
                new Binding("ViewModel.TextInputMethod", source: bindingContextHolder));
            fieldEditor.TextInputViewBehaviors.Add(textInputMethodBehavior);

            var accessoryViewInputMethodBehavior = new AccessoryViewInputMethodInputViewBehavior();
            accessoryViewInputMethodBehavior.SetBinding(
                BaseInputMethodBehavior<InputView>.InputMethodProperty,
                new Binding("ViewModel.TextInputMethod", source: bindingContextHolder));
            fieldEditor.TextInputViewBehaviors.Add(accessoryViewInputMethodBehavior);

            bindingContextHolder.Content = fieldEditor;
            return bindingContextHolder;
        }
    }
}
