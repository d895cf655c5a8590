/*
 * Builds the item template for an image field in the inline editor, in code. It is a content view
 * styled "FieldContentView" that wraps an image editor. The editor's label, mandatory flag,
 * enabled state, image source and tap command are bound by string path to the view model the
 * template instance receives as binding context. One helper creates every toolbar image button,
 * binding it to a command path and attaching a CommandExecutabilityToVisibilityBehavior bound to
 * that same path. Font icons come from a registry markup extension evaluated directly with a null
 * service provider.
 */
namespace TalreRen.Forms.View.FormViewer.Control.InlineEditor
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Reactive.Linq;
    using global::System.Reactive;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    using global::TalreRen.Forms.Behaviors;
    using global::TalreRen.Toolkit.XF.Resources;
    using global::TalreRen.Forms.View.Base;
    using global::Presentation.ViewModel.FormViewer.Control.InlineEditor;
    using global::TalreRen.Toolkit.XF.Controls.Field;
    using global::TalreRen.Toolkit.XF.Core;
    using global::System.Reactive.Subjects;
    using global::System.Threading.Tasks;
    using global::ReactiveUI;
    using global::TalreRen.Toolkit.XF.Behaviors;
    using global::Presentation.ViewModel.FormViewer.Control.InlineEditor.Field;
    using global::TalreRen.Forms.Converters;
    using global::TalreRen.Toolkit.XF.Resources.FontIcon;
    using global::TalreRen.Toolkit.XF.Converters;

    public partial class InlineEditorFormViewerControlContentView : BaseContentView<InlineEditorFormViewerControlViewModel>, IFormViewerControlView
    {
        private sealed partial class ImageFieldTemplate
        {
            internal object LoadDataTemplate()
            {
                // Typed to the image field view model. SetDynamicResource looks the style up by
                // key, so a later replacement of that resource is picked up.
                var fieldContentView = new BaseContentView<FormViewerInlineImageFieldViewModel>();
                fieldContentView.SetDynamicResource(VisualElement.StyleProperty, "FieldContentView");

                var fieldEditor = new ImageBasedWithButtonsFieldEditorContentView();
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
                // ProvideFontIcon returns object, so this cast throws InvalidCastException if the
                // registry yields anything other than this FontIcon type.
                fieldEditor.FieldLabelIcon = (global::TalreRen.Toolkit.XF.Controls.FontIcon)ProvideFontIcon("Image");
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
                fieldEditor.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");

                // The converter is obtained through its markup extension interface with no service
                // provider, matching how XAML would supply it.
                var imageConverter = ((IMarkupExtension<IValueConverter>)new global::TalreRen.Toolkit.XF.Converters.StreamProviderToImageSourceConverter()).ProvideValue(null);
                // A nested path: Image is read from the view model, then AsyncResourceLoader from
                // it, and the converter turns that into an ImageSource.
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.SourceProperty, new Binding("Image.AsyncResourceLoader", converter: imageConverter));
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.OnTapCommandProperty, "PrimaryActionCommand");

                // Insertion order sets toolbar order: one button on the left, then five on the
                // right in the listed sequence.
                fieldEditor.LeftToolbarViews.Add(CreateToolbarButton("ViewImageInFullScreenCommand", "OpenFullScreen"));
                fieldEditor.RightToolbarViews.Add(CreateToolbarButton("CaptureImageWithDistanceFromARCommand", "ARMeasure"));
                fieldEditor.RightToolbarViews.Add(CreateToolbarButton("PickImageFromGalleryCommand", "PhotoGallery"));
                fieldEditor.RightToolbarViews.Add(CreateToolbarButton("TakePhotoCommand", "Camera"));
                fieldEditor.RightToolbarViews.Add(CreateToolbarButton("MarkupImageCommand", "Edit"));
                fieldEditor.RightToolbarViews.Add(CreateToolbarButton("ClearFieldCommand", "Delete"));

                fieldContentView.Content = fieldEditor;
                return fieldContentView;
            }

            /// <summary>
            /// commandPath is used twice: for the button's Command binding and for the behavior's
            /// Command binding. This keeps the button and its behavior tied to one command.
            /// </summary>
            private static global::Xamarin.Forms.ImageButton CreateToolbarButton(string commandPath, string iconName)
            {
                var button = new global::Xamarin.Forms.ImageButton();
                button.SetDynamicResource(VisualElement.StyleProperty, "ImageFieldFloatingActionImageButtonStyle");
                button.SetBinding(global::Xamarin.Forms.ImageButton.CommandProperty, commandPath);

                var icon = new FontImageSource();
                // Style and icon go through the toolkit's Apply attached properties rather than
                // FontImageSource's own properties.
                icon.SetDynamicResource(global::TalreRen.Toolkit.XF.Behaviors.Apply.StyleProperty, "ImageFieldFloatingActionButtonFontImageSourceStyle");
                icon.SetValue(global::TalreRen.Toolkit.XF.Behaviors.Apply.FontIconProperty, ProvideFontIcon(iconName));
                // The finished FontImageSource becomes the button's image, so the icon follows the
                // style and icon set above.
                button.SetValue(global::Xamarin.Forms.ImageButton.SourceProperty, icon);

                var visibilityBehavior = new global::TalreRen.Toolkit.XF.Behaviors.CommandExecutabilityToVisibilityBehavior();
                visibilityBehavior.SetBinding(global::TalreRen.Toolkit.XF.Behaviors.CommandExecutabilityToVisibilityBehavior.CommandProperty, commandPath);
                button.Behaviors.Add(visibilityBehavior);

                return button;
            }

            private static object ProvideFontIcon(string iconName)
            {
                // A new extension instance is built for every icon request; nothing is cached
                // here.
                var fontIcon = new global::TalreRen.Toolkit.XF.Resources.FontIcon.FontIconRegistryExtension();
                fontIcon.IconName = iconName;
                return ((IMarkupExtension)fontIcon).ProvideValue(null);
            }
        }
    }
}
