/*
 * Builds in code the view for an integer field in the inline editor: a holder view wrapping a
 * single-line text editor whose properties are bound to the integer field view model.
 * LoadDataTemplate creates the holder, gives it a name scope and a style, wires the editor's
 * bindings and two input-method behaviors, and returns the holder. FindStyle resolves the style by
 * walking parentValues, so that array must be set before LoadDataTemplate runs.
 */
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.Behaviors;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : TalreRen.Forms.View.Base.BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private sealed partial class IntegerFieldTemplate
        {
            /// <summary>
            /// Searched in order by FindStyle; a null array makes the foreach throw.
            /// </summary>
            internal object[] parentValues;
            private const string BindingContextHolderName = "This_FormViewerInlineIntegerFieldBindingContextHolder";

            internal object LoadDataTemplate()
            {
                var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
                var bindingContextHolder = new TalreRen.Forms.View.Base.BaseContentView<FormViewerInlineIntegerFieldViewModel>();

                var nameScope = new NameScope();
                NameScope.SetNameScope(bindingContextHolder, nameScope);
                ((INameScope)nameScope).RegisterName(BindingContextHolderName, bindingContextHolder);
                // Only fills StyleId when it is still null, so an existing value is kept.
                if (bindingContextHolder.StyleId == null)
                {
                    bindingContextHolder.StyleId = BindingContextHolderName;
                }

                bindingContextHolder.Style = FindStyle("FieldContentView");

                // One-way, so the view model's Value reaches the editor but edits do not flow back
                // through this binding.
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding(nameof(FormViewerInlineIntegerFieldViewModel.Value), BindingMode.OneWay));
                fieldEditor.SetBinding(VisualElement.IsEnabledProperty, new Binding(nameof(FormViewerInlineIntegerFieldViewModel.IsEditable)));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding(nameof(FormViewerInlineIntegerFieldViewModel.FieldLabel)));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding(nameof(FormViewerInlineIntegerFieldViewModel.IsMandatory)));
                // A fixed numeric keyboard, set once rather than bound.
                fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.KeyboardProperty, Keyboard.Numeric);
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ValidationHelperProperty, new Binding(nameof(FormViewerInlineIntegerFieldViewModel.ValueRule)));
                fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, new Binding(nameof(FormViewerInlineIntegerFieldViewModel.IsFocused)));

                var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
                // The source is the holder itself, so the path resolves against the holder's
                // ViewModel property instead of the editor's inherited binding context.
                textInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.ValueInputMethod", source: bindingContextHolder));
                fieldEditor.TextInputViewBehaviors.Add(textInputMethodBehavior);

                var accessoryViewInputMethodBehavior = new AccessoryViewInputMethodInputViewBehavior();
                accessoryViewInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.ValueInputMethod", source: bindingContextHolder));
                fieldEditor.TextInputViewBehaviors.Add(accessoryViewInputMethodBehavior);

                // Making the editor the holder's content lets it inherit the holder's binding
                // context, which the bindings above without a source rely on.
                bindingContextHolder.Content = fieldEditor;
                return bindingContextHolder;
            }

            private Style FindStyle(string key)
            {
                // The first parent holding the key wins, so earlier entries shadow later ones.
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                    {
                        // The cast throws if the resource under this key is not a Style.
                        return (Style)value;
                    }

                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                    {
                        return (Style)value;
                    }
                }

                // Used only when no parent holds the key.
                return (Style)Application.Current.Resources.Get(key);
            }
        }
    }
}
