/*
 * Builds the inline view for a link field in the form viewer. The data template creates a content
 * view typed to FormViewerInlineLinkFieldViewModel, holding a single-line text field that shows
 * Value read-only and runs EditCommand when tapped. The style lookup checks this control's own
 * resources first, then the application's, and throws if neither has the key.
 */
using System.Collections.Generic;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor {
    
    public partial class InlineEditorFormViewerControlContentView : global::TalreRen.Forms.View.Base.BaseContentView<global::Presentation.ViewModel.FormViewer.Control.InlineEditor.InlineEditorFormViewerControlViewModel>, global::TalreRen.Forms.View.FormViewer.Control.IFormViewerControlView {
        
        private DataTemplate CreateInlineLinkFieldTemplate() {
        	// The factory lambda runs once for each item, so every item gets its own view instead
        	// of sharing one instance.
        	return new DataTemplate(() => CreateInlineLinkFieldView());
        }
        
        private object CreateInlineLinkFieldView() {
        	var root = new BaseContentView<FormViewerInlineLinkFieldViewModel>();
        	// The cast fails if the resource under this key is not a Style.
        	root.Style = (Style)FindTemplateResource("FieldContentView");
        	
        	var field = new SingleLineTextBasedFieldEditorContentView();
        	field.SetBinding(BaseTextBasedFieldEditorContentView.ReadOnlyTextProperty, "Value");
        	// Read-only is set as a fixed value, not bound, so the value is never typed into the
        	// field; changes go through the tap command.
        	field.SetValue(BaseTextBasedFieldEditorContentView.IsReadOnlyProperty, true);
        	// These paths resolve against the binding context that the field inherits from root.
        	field.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
        	field.SetBinding(BaseTextBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
        	field.SetBinding(BaseTextBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
        	field.SetBinding(BaseTextBasedFieldEditorContentView.OnTapCommandProperty, "EditCommand", BindingMode.OneWay);
        	
        	root.Content = field;
        	return root;
        }
        
        private object FindTemplateResource(string key) {
        	object value;
        	if (Resources != null && Resources.TryGetValue(key, out value))
        		return value;
        	// Only reached when the local resources are null or lack the key.
        	if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
        		return value;
        	throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
