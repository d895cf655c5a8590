/*
 * Builds in code the view for a signature field in the inline auto-fill editor. The view nests
 * three layers: a styled field view, a wrapper that controls whether the field can be edited, and
 * an image-based editor that shows the field's value. The image editor takes its binding context
 * from the wrapper that contains it. Style lookup checks this view's resources first and then the
 * application's.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;

public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
{
	object CreateSignatureFieldView()
	{
		var fieldView = new BaseContentView<FormAutoFillSignatureFieldViewModel>
		{
			Style = (Style)LookUpStaticResource("FieldContentView")
		};

		var wrapper = new AutoFillFieldEditorWrapperContentView();
		wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
		wrapper.SetBinding(
			AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
			new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
		wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

		var imageEditor = new ImageBasedFieldEditorContentView();
		imageEditor.SetBinding(
			BindableObject.BindingContextProperty,
			new Binding(
				"BindingContext",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
		imageEditor.SetBinding(
			BaseImageBasedFieldEditorContentView.SourceProperty,
			new Binding("Value", converter: new StreamProviderToImageSourceConverter()));
		imageEditor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
		imageEditor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));

		wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, imageEditor);
		fieldView.SetValue(ContentView.ContentProperty, wrapper);

		return fieldView;
	}

	/// <summary>
	/// Local resources win over application resources with the same key. The method returns null
	/// when neither dictionary has the key.
	/// </summary>
	object LookUpStaticResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;

		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;

		return null;
	}
}
