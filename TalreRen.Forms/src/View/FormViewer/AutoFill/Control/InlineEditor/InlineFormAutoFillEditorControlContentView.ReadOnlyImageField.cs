/*
 * Builds the data template for a read-only image field in the inline auto-fill editor. Each time
 * the template is inflated it nests an image editor inside an auto-fill wrapper inside a base
 * content view. It styles that view with a resource found by searching up from this control and
 * then in the application resources.
 */
#nullable enable
using System.Reactive.Linq;
using Presentation.ViewModel.FormViewer.AutoFill.Control.InlineEditor;
using Presentation.ViewModel.FormViewer.AutoFill.Field;
using TalreRen.Forms.Controls.Field;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Core;
using ReactiveUI.Fody.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor
{
    public partial class InlineFormAutoFillEditorControlContentView : Base.BaseContentView<InlineFormAutoFillEditorControlViewModel>
    {
        private DataTemplate CreateReadOnlyImageFieldTemplate()
        {
            return new DataTemplate(() =>
            {
                var fieldView = new Base.BaseContentView<FormAutoFillReadOnlyImageFieldViewModel>();
                // The lookup starts from this control, not from the new view. If the key is
                // missing or the resource is not a Style, the `as` cast leaves Style null.
                fieldView.Style = FindStaticResource("FieldContentView") as Style;

                var wrapper = new AutoFillFieldEditorWrapperContentView();
                // The wrapper is marked read-only and keeps the original value, so an auto-fill
                // result does not replace what is shown.
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.KeepOriginalValueProperty, true);
                wrapper.SetBinding(
                    AutoFillFieldEditorWrapperContentView.CheckFieldEditabilityCommandProperty,
                    new Binding("Behavior", converter: new AutoFillBehaviorCheckFieldEditabilityCommandConverter()));
                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.IsReadOnlyProperty, true);

                var imageEditor = new ImageBasedFieldEditorContentView();
                // Ties the editor's context to the nearest wrapper ancestor's BindingContext. The
                // Value, FieldLabel and IsMandatory bindings that follow resolve against that
                // object.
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
                // The editor is disabled so the image can be viewed but not changed.
                imageEditor.SetValue(VisualElement.IsEnabledProperty, false);

                wrapper.SetValue(AutoFillFieldEditorWrapperContentView.FieldContentViewProperty, imageEditor);
                fieldView.SetValue(ContentView.ContentProperty, wrapper);
                return fieldView;
            });
        }

        private object? FindStaticResource(string key)
        {
            // The nearest element with the key wins. Parents that are not VisualElements are
            // skipped, but the walk continues to their parents.
            Element? element = this;
            while (element != null)
            {
                if (element is VisualElement visualElement
                    && visualElement.Resources != null
                    && visualElement.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                element = element.Parent;
            }

            // This is the fallback when no ancestor has the key. The method returns null when
            // neither source has it.
            if (Application.Current?.Resources != null
                && Application.Current.Resources.TryGetValue(key, out var applicationValue))
            {
                return applicationValue;
            }

            return null;
        }
    }
}
