/*
 * Builds the data template that shows an auto-fill text field as a read-only multi-line editor
 * inside an auto-fill wrapper view. The wrapper binds to the item's behavior and editability, and
 * the editor takes the wrapper's binding context to show the field's value, label and mandatory
 * flag.
 */
using Autofac;
using ReactiveUI;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill
{
	public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
	{
		private DataTemplate CreateTextFieldTemplate()
		{
			// The factory runs once per realized item, so no view or converter instance is shared
			// between fields.
			return new DataTemplate(() =>
			{
				var fieldView = new BaseContentView<IssueAutoFillTextFieldViewModel>();

				var wrapper = new AutoFillFieldEditorWrapperContentView();
				wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
				// The same Behavior value feeds three bindings, and the converters turn it into
				// the wrapper's commands.
				wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty,
					new Binding("Behavior", converter: new AutoFillBehaviorSwitchValueCommandConverter()));
				wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
					new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
				wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

				var editor = new MultiLineTextBasedFieldEditorContentView();
				// The editor gets its binding context from the wrapper, which it can find only
				// after being placed inside it below.
				editor.SetBinding(BindableObject.BindingContextProperty,
					new Binding("BindingContext",
						source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
				editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
				// This is set directly rather than bound, so every editor from this template is
				// read-only.
				editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

				wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, editor);
				fieldView.SetValue(ContentView.ContentProperty, wrapper);
				return fieldView;
			});
		}
	}
}
