using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
    {
        private const string TextFieldBindingContextHolderName = "This_IssueEditTextFieldBindingContextHolder";

        private DataTemplate CreateTextFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var holder = new BaseContentView<IssueEditTextFieldViewModel>();
                var nameScope = new NameScope();
                NameScope.SetNameScope(holder, nameScope);
                ((INameScope)nameScope).RegisterName(TextFieldBindingContextHolderName, holder);
                if (holder.StyleId == null)
                {
                    holder.StyleId = TextFieldBindingContextHolderName;
                }

                holder.Style = (Style)FindTemplateResource("IssueFieldContainerViewStyle");

                var editor = new SingleLineTextBasedFieldEditorContentView();
                editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Text", BindingMode.OneWay));
                editor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                editor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, new Binding("IsFocused"));

                var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
                textInputMethodBehavior.SetBinding(
                    BaseInputMethodBehavior<InputView>.InputMethodProperty,
                    new Binding("ViewModel.TextInputMethod", source: holder));
                editor.TextInputViewBehaviors.Add(textInputMethodBehavior);

                var accessoryViewInputMethodBehavior = new AccessoryViewInputMethodInputViewBehavior();
                accessoryViewInputMethodBehavior.SetBinding(
                    BaseInputMethodBehavior<InputView>.InputMethodProperty,
                    new Binding("ViewModel.TextInputMethod", source: holder));
                editor.TextInputViewBehaviors.Add(accessoryViewInputMethodBehavior);

                holder.Content = editor;
                return holder;
            });
        }

        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
