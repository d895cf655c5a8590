/*
 * Builds, in code, the read-only image field for the inline editor. It wraps an image-based field
 * editor in a content view styled from resources. The editor's label, mandatory flag, enabled
 * state, image source and tap action are bound to the field view model, and a full-screen button
 * sits on the editor's left toolbar. Both the tap and the button use the same full-screen command,
 * and a behavior ties the button's visibility to whether that command can run.
 */
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    public partial class InlineEditorFormViewerControlContentView : global::TalreRen.Forms.View.Base.BaseContentView<global::Presentation.ViewModel.FormViewer.Control.InlineEditor.InlineEditorFormViewerControlViewModel>, global::TalreRen.Forms.View.FormViewer.Control.IFormViewerControlView
    {
        private object CreateReadOnlyImageFieldView()
        {
            // Looks in this view's resources first, so a local entry overrides an application-wide
            // one with the same key. It returns null when neither dictionary holds the key, which
            // leaves the casting callers with a null style.
            object FindResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }

            var fieldView = new global::TalreRen.Forms.View.Base.BaseContentView<global::Presentation.ViewModel.FormViewer.Control.InlineEditor.Field.FormViewerInlineReadOnlyImageFieldViewModel>();
            fieldView.Style = (Style)FindResource("FieldContentView");

            var fieldEditor = new ImageBasedWithButtonsFieldEditorContentView();
            fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
            // The markup extension is resolved with a null service provider, since no XAML parser
            // is involved.
            fieldEditor.FieldLabelIcon = (FontIcon)((IMarkupExtension)new FontIconRegistryExtension { IconName = "Image" }).ProvideValue(null);
            fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
            fieldEditor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
            // Read-only is set as a fixed value rather than bound, so it does not follow any view
            // model property.
            fieldEditor.SetValue(BaseImageBasedFieldEditorContentView.IsReadOnlyProperty, true);
            var imageConverter = ((IMarkupExtension<IValueConverter>)new StreamProviderToImageSourceConverter()).ProvideValue(null);
            // The binding path goes through the Image property to its loader, and the converter
            // turns that stream provider into an image source.
            fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.SourceProperty, new Binding("Image.AsyncResourceLoader", converter: imageConverter));
            fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.OnTapCommandProperty, new Binding("ViewImageInFullScreenCommand"));

            var fullScreenButton = new ImageButton();
            fullScreenButton.Style = (Style)FindResource("ImageFieldFloatingActionImageButtonStyle");
            fullScreenButton.SetBinding(ImageButton.CommandProperty, new Binding("ViewImageInFullScreenCommand"));

            var fullScreenIcon = new FontImageSource();
            fullScreenIcon.SetValue(Apply.StyleProperty, FindResource("ImageFieldFloatingActionButtonFontImageSourceStyle"));
            fullScreenIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "OpenFullScreen" }).ProvideValue(null));
            fullScreenButton.SetValue(ImageButton.SourceProperty, fullScreenIcon);

            // Binding the behavior to the same command makes the button's visibility follow that
            // command's executability.
            var visibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            visibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding("ViewImageInFullScreenCommand"));
            fullScreenButton.Behaviors.Add(visibilityBehavior);

            fieldEditor.LeftToolbarViews.Add(fullScreenButton);
            fieldView.Content = fieldEditor;
            return fieldView;
        }
    }
}
