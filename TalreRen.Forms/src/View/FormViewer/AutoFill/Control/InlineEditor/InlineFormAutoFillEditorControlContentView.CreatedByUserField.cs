/*
 * Builds a data template that shows a created-by-user auto-fill field as a read-only, disabled
 * single-line text editor. Each instance nests the text editor in an auto-fill wrapper, which
 * becomes the content of a base content view typed to the created-by-user field view model.
 * Bindings without a source resolve against the inherited binding context, except the editor's own
 * context, which comes from the wrapper.
 */
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
	public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
	{
		private static DataTemplate CreateCreatedByUserFieldTemplate()
		{
			return new DataTemplate(() =>
			{
				var fieldEditor = new TalreRen.Toolkit.XF.Controls.Field.SingleLineTextBasedFieldEditorContentView();
				var editorWrapper = new AutoFillFieldEditorWrapperContentView();
				var root = new BaseContentView<FormAutoFillCreatedByUserFieldViewModel>();

				editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);

				// The converter is a markup extension, so ProvideValue is called directly, with no
				// service provider, to get the converter instance.
				IValueConverter editabilityConverter = ((IMarkupExtension<IValueConverter>)new AutoFillBehaviorCheckFieldEditabilityCommandConverter()).ProvideValue(null);
				editorWrapper.SetBinding(
					AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
					new Binding(nameof(BaseFormAutoFillFieldViewModel.Behavior), converter: editabilityConverter));
				editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

				// FindAncestor gives the editor the wrapper's binding context, so the text, label
				// and mandatory bindings below resolve against the field view model the wrapper
				// sees.
				fieldEditor.SetBinding(
					BindableObject.BindingContextProperty,
					new Binding(nameof(BindingContext), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
				fieldEditor.SetBinding(
					TalreRen.Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty,
					new Binding(nameof(BaseFormAutoFillReadOnlyFieldViewModel<string>.Value)));
				fieldEditor.SetBinding(
					TalreRen.Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.FieldLabelProperty,
					new Binding(nameof(BaseFormAutoFillFieldViewModel.FieldLabel)));
				fieldEditor.SetBinding(
					TalreRen.Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.IsMandatoryProperty,
					new Binding(nameof(BaseFormAutoFillFieldViewModel.IsMandatory)));
				// The wrapper and the editor are both marked read-only, and the editor is also
				// disabled, so the value can only be displayed.
				fieldEditor.SetValue(TalreRen.Toolkit.XF.Controls.Field.BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
				fieldEditor.SetValue(VisualElement.IsEnabledProperty, false);

				// The editor is handed to the wrapper through a property rather than set as direct
				// content.
				editorWrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, fieldEditor);
				root.SetValue(ContentView.ContentProperty, editorWrapper);
				return root;
			});
		}
	}
}
