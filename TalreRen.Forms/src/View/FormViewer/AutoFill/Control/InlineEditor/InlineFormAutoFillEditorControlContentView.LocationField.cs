/*
 * Builds the data template for a location auto-fill field, shown as a read-only single-line text
 * editor inside an auto-fill wrapper view. The wrapper keeps the original value and gets its
 * editability check from the field's behavior. The inner editor displays the field's value, label
 * and mandatory flag.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.Controls.Field;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using TalreRen.Forms.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
	public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
	{
		private static DataTemplate CreateLocationFieldTemplate()
		{
			// The factory runs each time the template is instantiated, so every field gets its own
			// wrapper and editor.
			return new DataTemplate(() =>
			{
				var wrapper = new AutoFillFieldEditorWrapperContentView();
				wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
				wrapper.SetBinding(
					AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
					new Binding(nameof(BaseFormAutoFillFieldViewModel.Behavior), converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
				wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

				var fieldEditor = new SingleLineTextBasedFieldEditorContentView();
				// The editor's binding context is taken from the enclosing wrapper's
				// BindingContext, so the bindings below resolve against the wrapper's field view
				// model.
				fieldEditor.SetBinding(
					BindableObject.BindingContextProperty,
					new Binding(
						nameof(BindingContext),
						source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding(nameof(BaseFormAutoFillFieldViewModel.FieldLabel)));
				fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding(nameof(BaseFormAutoFillFieldViewModel.IsMandatory)));
				// The editor is both marked read-only and disabled, so it accepts no input.
				fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
				fieldEditor.IsEnabled = false;

				wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

				return new BaseContentView<FormAutoFillLocationFieldViewModel>
				{
					Content = wrapper
				};
			});
		}
	}
}
