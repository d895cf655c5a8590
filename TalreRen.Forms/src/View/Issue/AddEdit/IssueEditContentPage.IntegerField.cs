/*
 * Builds the data template that renders an integer field in the issue editor, and looks up the
 * styles it uses. Each templated item gets a styled container holding a single-line editor with a
 * numeric keyboard, bound to the item's field properties. Two input-method behaviors on the editor
 * take their input method from the container's ViewModel.ValueInputMethod.
 */
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit
{
	public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
	{
        #region Construction
        #endregion Construction

        #region Templates

        private DataTemplate CreateIntegerFieldTemplate()
        {
            // The factory runs once per templated item, so each item gets its own container,
            // editor and behaviors.
            return new DataTemplate(() =>
            {
                var bindingContextHolder = new BaseContentView<IssueEditIntegerFieldViewModel>
                {
                    Style = FindStyle("IssueFieldContainerViewStyle")
                };

                var editor = new SingleLineTextBasedFieldEditorContentView();
                // OneWay means the editor shows Value, but edits are not written back through this
                // binding.
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value", BindingMode.OneWay);
                editor.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
                // This is set rather than bound, so every integer field gets the numeric keyboard.
                editor.SetValue(BaseTextBasedFieldEditorContentView.KeyboardProperty, Keyboard.Numeric);
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ValidationHelperProperty, "ValueRule");
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, "IsFocused");

                var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
                // Behaviors do not inherit the BindingContext, so the binding names the container
                // as its explicit source.
                textInputMethodBehavior.SetBinding(
                    BaseInputMethodBehavior<InputView>.InputMethodProperty,
                    new Binding("ViewModel.ValueInputMethod", source: bindingContextHolder));
                editor.TextInputViewBehaviors.Add(textInputMethodBehavior);

                var accessoryViewInputMethodBehavior = new AccessoryViewInputMethodInputViewBehavior();
                accessoryViewInputMethodBehavior.SetBinding(
                    BaseInputMethodBehavior<InputView>.InputMethodProperty,
                    new Binding("ViewModel.ValueInputMethod", source: bindingContextHolder));
                // Both behaviors bind the same path, so they follow the same input method value.
                editor.TextInputViewBehaviors.Add(accessoryViewInputMethodBehavior);

                bindingContextHolder.Content = editor;
                return bindingContextHolder;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win over application resources. A key found here with a non-Style
            // value yields null and does not fall through.
            if (Resources != null && Resources.TryGetValue(key, out var resource))
            {
                return resource as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out resource))
            {
                return resource as Style;
            }

            // Returning null leaves the container with default styling.
            return null;
        }

        #endregion Templates
    }
}
