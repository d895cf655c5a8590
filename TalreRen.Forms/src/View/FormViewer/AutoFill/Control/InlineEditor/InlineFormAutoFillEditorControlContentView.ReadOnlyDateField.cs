/*
 * Builds the view tree for a read-only date field: a single-line text editor, nested in an
 * auto-fill wrapper, nested in a root view typed to the read-only date field view model.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
	public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel>
	{
		private static object CreateReadOnlyDateFieldTemplate()
		{
			SingleLineTextBasedFieldEditorContentView fieldEditor = new SingleLineTextBasedFieldEditorContentView();
			// The editor takes its binding context from the nearest ancestor wrapper, so the
			// bindings below resolve against the wrapper's context rather than the editor's own.
			fieldEditor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
			// The date value is shown only as read-only text; no editable text binding is set.
			fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding(nameof(FormAutoFillReadOnlyDateFieldViewModel.Value)));
			fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding(nameof(FormAutoFillReadOnlyDateFieldViewModel.FieldLabel)));
			fieldEditor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding(nameof(FormAutoFillReadOnlyDateFieldViewModel.IsMandatory)));
			// Both editor and wrapper are fixed read-only by value, not by binding.
			fieldEditor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

			AutoFillFieldEditorWrapperContentView wrapper = new AutoFillFieldEditorWrapperContentView();
			wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
			// The converter turns the view model's Behavior into the wrapper's editability-check
			// command.
			wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding(nameof(FormAutoFillReadOnlyDateFieldViewModel.Behavior), converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
			wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);
			wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);

			// The wrapper becomes the root's content.
			BaseContentView<FormAutoFillReadOnlyDateFieldViewModel> root = new BaseContentView<FormAutoFillReadOnlyDateFieldViewModel>();
			root.SetValue(ContentView.ContentProperty, wrapper);
			return root;
		}
	}
}
