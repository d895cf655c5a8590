/*
 * Builds the data template that shows an image field in the inline auto-fill editor. Each instance
 * nests three views: an outer view styled from resources, a wrapper whose enabled state and
 * editability check come from the field's bindings, and an image editor bound to the field's
 * value, label and mandatory flag.
 */
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.Forms;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        private DataTemplate CreateImageFieldDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var imageFieldView = new BaseContentView<FormAutoFillImageFieldViewModel>();

                object fieldContentViewStyle = null;
                // Looks up the style in this view's own resources first and falls back to the
                // application resources. If neither has the key, the style stays null.
                if (Resources == null || !Resources.TryGetValue("FieldContentView", out fieldContentViewStyle))
                {
                    Application.Current?.Resources?.TryGetValue("FieldContentView", out fieldContentViewStyle);
                }
                imageFieldView.Style = fieldContentViewStyle as Style;

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                // The editability command is derived from the field's Behavior through the
                // converter rather than bound directly.
                wrapper.SetBinding(AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                wrapper.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));

                var imageEditor = new ImageBasedFieldEditorContentView();
                // Binding the editor's context to the nearest wrapper ancestor makes the following
                // bindings resolve against the same object as the wrapper's bindings.
                imageEditor.SetBinding(BindableObject.BindingContextProperty,
                    new Binding("BindingContext",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AutoFillFieldEditorWrapperContentView))));
                // The stored value passes through the converter to become the displayed image.
                imageEditor.SetBinding(BaseImageBasedFieldEditorContentView.SourceProperty,
                    new Binding("Value", converter: new StreamProviderToImageSourceConverter()));
                imageEditor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                imageEditor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));

                // The editor is handed to the wrapper as a property value rather than set as its
                // content.
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, imageEditor);
                imageFieldView.SetValue(ContentView.ContentProperty, wrapper);
                return imageFieldView;
            });
        }
    }
}
