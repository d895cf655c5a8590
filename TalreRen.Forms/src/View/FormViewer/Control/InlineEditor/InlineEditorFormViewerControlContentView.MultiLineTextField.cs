/*
 * Builds the item template for an inline multi-line text field: each created item is a holder view
 * typed to the text field view model, wrapping a multi-line editor bound to that model, with two
 * input-method behaviors bound through the holder.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private DataTemplate CreateInlineTextFieldDataTemplate()
        {
            // The factory runs once per created item, so each item gets its own holder, editor and
            // behaviors.
            return new DataTemplate(() =>
            {
                var holder = new BaseContentView<FormViewerInlineTextFieldViewModel>
                {
                    StyleId = "This_FormViewerInlineTextFieldBindingContextHolder",
                    Style = FindStaticResource("FieldContentView") as Style
                };

                var editor = new MultiLineTextBasedFieldEditorContentView();
                // Two-way, so edits in the editor write back to the view model's Text; the other
                // bindings set no mode and use each property's default.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding(nameof(FormViewerInlineTextFieldViewModel.Text), BindingMode.TwoWay));
                editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, new Binding("IsFocused"));

                var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
                // The holder is the explicit source here, so the path reads the holder's ViewModel
                // rather than the behavior's own binding context.
                textInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.TextInputMethod", source: holder));
                editor.TextInputViewBehaviors.Add(textInputMethodBehavior);

                var accessoryViewBehavior = new AccessoryViewInputMethodInputViewBehavior();
                accessoryViewBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.TextInputMethod", source: holder));
                editor.TextInputViewBehaviors.Add(accessoryViewBehavior);

                // As the holder's content, the editor inherits its binding context, which the
                // editor's relative paths above resolve against.
                holder.Content = editor;
                return holder;
            });
        }
    }
}
