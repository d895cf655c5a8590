/*
 * Builds the item template for a read-only text field on the auto-fill editor page. Each item gets
 * a disabled single-line text editor that shows the field's value, label and mandatory flag. The
 * editor sits inside an auto-fill wrapper set to keep the original value, and the wrapper sits in
 * a content view typed to the read-only text field view model.
 */
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.AddEdit.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.AddEdit.AutoFill;

public partial class IssueAutoFillEditorContentPage : BaseContentPage<IssueAutoFillEditorViewModel>
{
	private DataTemplate CreateReadOnlyTextFieldTemplate()
	{
		// The factory runs for each realized item, so no editor, wrapper or view is shared between
		// items.
		return new DataTemplate(() =>
		{
			SingleLineTextBasedFieldEditorContentView fieldEditor = new SingleLineTextBasedFieldEditorContentView();
			// Because the editor takes its binding context from the enclosing wrapper, the Value,
			// FieldLabel and IsMandatory paths below resolve against the wrapper's context.
			fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
			fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
			fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
			fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
			fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
			fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);

			// The converter is a markup extension, so ProvideValue is called here with no service
			// provider to get it for use in code.
			IValueConverter editabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

			AutoFillFieldEditorWrapperContentView wrapper = new AutoFillFieldEditorWrapperContentView();
			wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
			// The converter turns the item's Behavior into the command the wrapper uses to check
			// editability.
			wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: editabilityConverter));
			wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);
			wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

			BaseContentView<IssueAutoFillReadOnlyTextFieldViewModel> view = new BaseContentView<IssueAutoFillReadOnlyTextFieldViewModel>();
			view.SetValue(ContentView.ContentProperty, wrapper);
			return view;
		});
	}
}
