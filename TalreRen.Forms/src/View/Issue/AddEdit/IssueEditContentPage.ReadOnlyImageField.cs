/*
 * Builds the data template for a read-only image field on the issue edit page. Each item gets a
 * styled container holding an image editor, whose label, mandatory flag, enabled state, image
 * source and tap action are bound to the item's view model. The editor also carries a full-screen
 * button that has a behavior bound to the same command. Two helpers supply the template's styles
 * and font icons.
 */
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Autofac;
using Presentation.UI.Generic.Contract;
using ReactiveUI;
using Rg.Plugins.Popup.Extensions;
using Xamanimation;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Common.Contract.Collection;
using DynamicData;
using DynamicData.Binding;
using Presentation.ViewModel;
using Presentation.ViewModel.Issue;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls.Field;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using SharedFieldEditorView = TalreRen.Toolkit.XF.Controls.Field;
using V = Presentation.ViewModel.Issue.AddEdit;
using Presentation.ViewModel.Issue.AddEdit.Field;
using TalreRen.Toolkit.XF.Controls;

namespace TalreRen.Forms.View.Issue.AddEdit
{
    public partial class IssueEditContentPage : BaseContentPage<IssueEditViewModel>
    {
        private DataTemplate CreateReadOnlyImageFieldTemplate()
        {
            // The factory runs each time the template is instantiated, so every item gets its own
            // container, editor, button and behavior.
            return new DataTemplate(() =>
            {
                var container = new BaseContentView<IssueEditReadOnlyImageFieldViewModel>();
                container.Style = (Style)GetStaticResource("IssueFieldContainerViewStyle");

                var fieldEditor = new ImageBasedWithButtonsFieldEditorContentView();
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.FieldLabelProperty, new Binding("FieldLabel"));
                fieldEditor.FieldLabelIcon = (FontIcon)ProvideFontIcon("Image");
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.IsMandatoryProperty, new Binding("IsMandatory"));
                fieldEditor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEditable"));
                // IsReadOnly is set to a fixed true rather than bound, so the field stays
                // read-only while IsEnabled still follows IsEditable.
                fieldEditor.SetValue(BaseImageBasedFieldEditorContentView.IsReadOnlyProperty, true);
                // The binding path goes through Image into its AsyncResourceLoader, and the
                // converter turns that value into the editor's image source.
                fieldEditor.SetBinding(
                    BaseImageBasedFieldEditorContentView.SourceProperty,
                    new Binding("Image.AsyncResourceLoader", converter: new StreamProviderToImageSourceConverter()));
                // Tapping the image and pressing the toolbar button both run
                // ViewImageInFullScreenCommand, so the two paths lead to the same action.
                fieldEditor.SetBinding(BaseImageBasedFieldEditorContentView.OnTapCommandProperty, new Binding("ViewImageInFullScreenCommand"));

                var fullScreenButton = new ImageButton();
                fullScreenButton.Style = (Style)GetStaticResource("ImageFieldFloatingActionImageButtonStyle");
                fullScreenButton.SetBinding(ImageButton.CommandProperty, new Binding("ViewImageInFullScreenCommand"));

                var fullScreenIcon = new FontImageSource();
                fullScreenIcon.SetValue(Apply.StyleProperty, GetStaticResource("ImageFieldFloatingActionButtonFontImageSourceStyle"));
                fullScreenIcon.SetValue(Apply.FontIconProperty, ProvideFontIcon("OpenFullScreen"));
                fullScreenButton.Source = fullScreenIcon;

                // The behavior is bound to the same command as the button it is attached to.
                var visibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
                visibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding("ViewImageInFullScreenCommand"));
                fullScreenButton.Behaviors.Add(visibilityBehavior);

                fieldEditor.LeftToolbarViews.Add(fullScreenButton);

                container.Content = fieldEditor;
                return container;
            });
        }

        private object GetStaticResource(string key)
        {
            // The page's own dictionary is checked first, so a page-level entry wins over an
            // application-level one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources.Get(key);
        }

        private static object ProvideFontIcon(string iconName)
        {
            var extension = new FontIconRegistryExtension { IconName = iconName };
            // The extension is called from code rather than XAML, so null is passed as the service
            // provider because there is no XAML context here.
            return ((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
