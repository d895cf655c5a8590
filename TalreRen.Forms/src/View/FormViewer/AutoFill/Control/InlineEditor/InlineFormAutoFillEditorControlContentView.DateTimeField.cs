/*
 * Builds a read-only date/time field editor as a nested view tree. A field view hosts a wrapper
 * that binds the field's Behavior and IsEditable values. The wrapper in turn hosts a single-line
 * text editor that shows the Value, FieldLabel and IsMandatory values.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
	public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
	{
		/// <summary>
		/// Each call builds a new, separate view tree and returns it as object.
		/// </summary>
		private static object CreateDateTimeFieldEditor()
		{
			var fieldView = new BaseContentView<FormAutoFillDateTimeFieldViewModel>();
			var wrapper = new AutoFillFieldEditorWrapperContentView();
			var editor = new SingleLineTextBasedFieldEditorContentView();

			// Calls each markup extension directly with a null service provider, just to get its
			// converter instance.
			var switchValueConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorSwitchValueCommandConverter()).ProvideValue(null);
			var checkEditabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);

			wrapper.SetBinding(AutoFillBehaviorKeepOriginalValueBehavior.AutoFillBehaviorProperty, new Binding("Behavior"));
			// These bindings all read Behavior, and the converters turn it into the wrapper's
			// commands.
			wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.SwitchValueCommandProperty, new Binding("Behavior", converter: switchValueConverter));
			wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty, new Binding("Behavior", converter: checkEditabilityConverter));
			wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

			// Once the editor sits inside the wrapper, it takes the wrapper's binding context, so
			// the bindings below resolve against the same source.
			editor.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
			editor.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, new Binding("Value"));
			editor.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
			editor.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
			// The editor is always read-only and only displays Value.
			editor.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);

			wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, editor);
			fieldView.Content = wrapper;
			return fieldView;
		}
	}
}
