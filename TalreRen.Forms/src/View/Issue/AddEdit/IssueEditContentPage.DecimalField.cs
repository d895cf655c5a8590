/*
 * Builds the template for a decimal issue field. Each use creates a holder view for the decimal
 * field view model, styles it, and puts inside it a single-line numeric editor bound to the
 * field's properties. The input-method behaviors reach the view model through the holder, while
 * the other bindings use the binding context the editor inherits. Styles are looked up in the page
 * resources first, then in the application resources.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : BaseContentPage<Presentation.ViewModel.Issue.IssueEditViewModel>
    {
        private DataTemplate CreateDecimalFieldDataTemplate()
        {
            // The factory runs each time the template is instantiated, so every field gets its own
            // holder, editor and behaviors.
            return new DataTemplate(() =>
            {
                var holder = new BaseContentView<IssueEditDecimalFieldViewModel>
                {
                    StyleId = "This_IssueEditDecimalFieldBindingContextHolder"
                };
                holder.Style = FindStyleResource("IssueFieldContainerViewStyle");

                var editor = new SingleLineTextBasedFieldEditorContentView();
                // With OneWay, text typed in the editor is not written back to Value through this
                // binding.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value", BindingMode.OneWay));
                editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                // The keyboard is set directly rather than bound, so every decimal field gets the
                // numeric keyboard.
                editor.SetValue(BaseTextBasedFieldEditorContentView.KeyboardProperty, Keyboard.Numeric);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ValidationHelperProperty, new Binding("ValueRule"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, new Binding("IsFocused"));

                var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
                // The explicit holder source makes the path start at the holder itself, not at the
                // editor's binding context.
                textInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.ValueInputMethod", source: holder));
                editor.TextInputViewBehaviors.Add(textInputMethodBehavior);

                var accessoryViewInputMethodBehavior = new AccessoryViewInputMethodInputViewBehavior();
                accessoryViewInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.ValueInputMethod", source: holder));
                editor.TextInputViewBehaviors.Add(accessoryViewInputMethodBehavior);

                holder.Content = editor;
                return holder;
            });
        }

        private Style FindStyleResource(string key)
        {
            // Page resources take precedence over application resources with the same key. A value
            // that is not a Style returns null from the cast instead of falling through to the
            // application lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // Returns null when neither dictionary has the key, which leaves the holder without
            // that style.
            return null;
        }
    }
}
