/*
 * Builds the item template for inline decimal fields: each instance is a content view typed to the
 * decimal field view model, wrapping a single-line text editor. The editor's bindings read the
 * field's value, label, editability, mandatory flag and focus state. Two input-method behaviors
 * read the value input method through the wrapping view.
 */
using System.Reactive.Linq;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using ReactiveUI;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Controls.Field;


namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor 
{
	public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView 
	{
		private DataTemplate CreateFormViewerInlineDecimalFieldTemplate()
		{
			// The factory runs once per templated item, so every item gets its own holder, editor
			// and behavior instances.
			return new DataTemplate(() =>
			{
				var bindingContextHolder = new BaseContentView<FormViewerInlineDecimalFieldViewModel>
				{
					StyleId = "This_FormViewerInlineDecimalFieldBindingContextHolder"
				};

				object fieldContentViewStyle = null;
				// The condition is true when this view has no resource dictionary or lacks the
				// key, so the application resources are checked next.
				if (Resources?.TryGetValue("FieldContentView", out fieldContentViewStyle) != true)
				{
					Application.Current?.Resources?.TryGetValue("FieldContentView", out fieldContentViewStyle);
				}
				// If neither dictionary holds the key, the value stays null and the holder gets no
				// style.
				bindingContextHolder.Style = (Style)fieldContentViewStyle;

				var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
				// Value is bound one-way, so edits in the editor do not write back through this
				// binding.
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value", BindingMode.OneWay);
				fieldEditor.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
				// The numeric keyboard is set as a fixed value, not bound.
				fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.KeyboardProperty, Keyboard.Numeric);
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsTextEditorFocusedProperty, "IsFocused");

				var textInputMethodBehavior = new TextInputMethodInputViewBehavior();
				// The binding names the holder as its source rather than using an inherited
				// binding context.
				textInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.ValueInputMethod", source: bindingContextHolder));
				fieldEditor.TextInputViewBehaviors.Add(textInputMethodBehavior);

				var accessoryViewInputMethodBehavior = new AccessoryViewInputMethodInputViewBehavior();
				accessoryViewInputMethodBehavior.SetBinding(BaseInputMethodBehavior<InputView>.InputMethodProperty, new Binding("ViewModel.ValueInputMethod", source: bindingContextHolder));
				fieldEditor.TextInputViewBehaviors.Add(accessoryViewInputMethodBehavior);

				bindingContextHolder.Content = fieldEditor;
				return bindingContextHolder;
			});
		}
	}
}
