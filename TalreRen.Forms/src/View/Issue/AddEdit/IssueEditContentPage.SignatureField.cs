/*
 * Builds in code the view for a signature field in the issue edit page: a styled container around
 * an image-based editor. The editor's label, mandatory flag, enabled state, image source and tap
 * command are bound to the field view model, and two toolbar buttons are added to its right side.
 * Styles are looked up by key, first in parentValues and then in the current application's
 * resources. Font icons come from a registry markup extension. parentValues should be set before
 * LoadDataTemplate runs, or only application-level resources are found.
 */
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FontIcon = TalreRen.Toolkit.XF.Controls.FontIcon;

namespace TalreRen.Forms.View.Issue.AddEdit {
    public partial class IssueEditContentPage : global::TalreRen.Forms.View.Base.BaseContentPage<global::Presentation.ViewModel.Issue.IssueEditViewModel> {
        private sealed partial class SignatureFieldDataTemplate {
            /// <summary>
            /// Ancestors searched in order by FindStaticResource. If this is null, only
            /// Application.Current's resources are searched.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds a new view tree on every call. Binding paths are relative, so they resolve
            /// against the BindingContext the container later receives, which must expose the
            /// properties named here.
            /// </summary>
            internal object LoadDataTemplate() {
                var fieldView = new BaseContentView<IssueEditSignatureFieldViewModel>();
                fieldView.Style = (Style)FindStaticResource("IssueFieldContainerViewStyle");

                var editor = new ImageBasedWithButtonsFieldEditorContentView();
                editor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, "FieldLabel");
                editor.FieldLabelIcon = (FontIcon)ProvideFontIcon("Signature");
                editor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, "IsMandatory");
                editor.SetBinding(VisualElement.IsEnabledProperty, "IsEditable");
                // The loader is not used as the image directly. The converter turns it into an
                // ImageSource for the editor.
                editor.SetBinding(BaseImageBasedFieldEditorContentView.SourceProperty,
                    new Binding("AsyncSignatureLoader", converter: new StreamProviderToImageSourceConverter()));
                // Tapping the image runs the same command as the first toolbar button.
                editor.SetBinding(BaseImageBasedFieldEditorContentView.OnTapCommandProperty, "ChangeSignatureCommand");

                editor.RightToolbarViews.Add(CreateToolbarButton("ChangeSignatureCommand", "Signature"));
                editor.RightToolbarViews.Add(CreateToolbarButton("ClearFieldCommand", "Delete"));

                fieldView.Content = editor;
                return fieldView;
            }

            /// <summary>
            /// commandPath is bound twice: once to the button's Command, so a tap runs it, and once
            /// to the behavior, which is given the same command to follow.
            /// </summary>
            private ImageButton CreateToolbarButton(string commandPath, string iconName) {
                var button = new ImageButton();
                button.Style = (Style)FindStaticResource("ImageFieldFloatingActionImageButtonStyle");
                button.SetBinding(ImageButton.CommandProperty, commandPath);

                var iconSource = new FontImageSource();
                iconSource.SetValue(Apply.StyleProperty, FindStaticResource("ImageFieldFloatingActionButtonFontImageSourceStyle"));
                iconSource.SetValue(Apply.FontIconProperty, ProvideFontIcon(iconName));
                button.Source = iconSource;

                var visibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
                visibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, commandPath);
                button.Behaviors.Add(visibilityBehavior);

                return button;
            }

            /// <summary>
            /// Calls the markup extension directly with a null service provider and returns its
            /// result uncast. Callers cast it to FontIcon or store it as an attached property
            /// value.
            /// </summary>
            private static object ProvideFontIcon(string iconName) {
                var extension = new FontIconRegistryExtension { IconName = iconName };
                return ((IMarkupExtension)extension).ProvideValue(null);
            }

            /// <summary>
            /// The first match wins. Each parent is checked in order, through its own Resources as
            /// a VisualElement or as an Application. If the key is in neither, Application.Current
            /// is tried, and null is returned when nothing matches, so the Style casts above then
            /// yield null.
            /// </summary>
            private object FindStaticResource(string key) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                        if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out object applicationValue))
                            return applicationValue;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object currentValue))
                    return currentValue;

                return null;
            }
        }
    }
}
