/*
 * Builds in code the item view for a user-interaction document action: a horizontal row with the
 * action's name on the left and a small image button on the right bound to the action's command.
 * Every binding is a plain property path with no source, so each row reads from whatever view
 * model becomes its binding context. Margins and styles are looked up by key, in page resources
 * first and then in application resources.
 */
namespace TalreRen.Forms.View.LinkField.Add.Document {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using TalreRen.Forms.Converters;
    using TalreRen.Toolkit.XF.Behaviors;
    using UserInteractionDocumentActionViewModel = Presentation.ViewModel.LinkField.Add.Document.Action.UserInteractionDocumentActionViewModel;
    
    
    public partial class LinkDocumentListPreviewContentPage : TalreRen.Forms.View.Base.BaseWithBannerContentPage<Presentation.ViewModel.LinkField.Add.Document.LinkDocumentListPreviewViewModel> {
        
        private DataTemplate CreateUserInteractionDocumentActionTemplate() {
            // Passing the method rather than a built view lets the template create a fresh view
            // tree each time it inflates an item.
            return new DataTemplate(LoadUserInteractionDocumentActionView);
        }
        
        private object LoadUserInteractionDocumentActionView() {
            var actionView = new TalreRen.Forms.View.Base.BaseContentView<UserInteractionDocumentActionViewModel>();
            
            var layout = new StackLayout();
            // The pattern match skips the margin when the key is missing or holds a non-Thickness
            // value, so the default margin stays.
            if (FindActionTemplateResource("MediumMarginLeftRight") is Thickness margin) {
                layout.Margin = margin;
            }
            layout.Orientation = StackOrientation.Horizontal;
            
            var actionNameLabel = new Label {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            actionNameLabel.SetBinding(Label.TextProperty, nameof(UserInteractionDocumentActionViewModel.ActionName));
            layout.Children.Add(actionNameLabel);
            
            var actionButton = new ImageButton {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Style = FindActionTemplateResource("SmallFloatingActionImageButtonStyle") as Style
            };
            actionButton.SetBinding(ImageButton.CommandProperty, nameof(UserInteractionDocumentActionViewModel.PerformActionCommand));
            
            var iconSource = new FontImageSource();
            // The converter is a markup extension, so its instance comes from calling ProvideValue
            // directly, here with a null service provider.
            var iconConverter = ((IMarkupExtension<IValueConverter>)new IFontBasedIconToFontIconConverter()).ProvideValue(null);
            iconSource.SetBinding(Apply.FontIconProperty, new Binding(nameof(UserInteractionDocumentActionViewModel.Icon), converter: iconConverter));
            iconSource.SetValue(Apply.StyleProperty, FindActionTemplateResource("FloatingActionButtonFontImageSourceStyle"));
            
            actionButton.Source = iconSource;
            layout.Children.Add(actionButton);
            
            actionView.Content = layout;
            return actionView;
        }
        
        private object FindActionTemplateResource(string key) {
            // A page resource wins over an application resource with the same key, and null comes
            // back when neither has it.
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value;
            }
            var applicationResources = Application.Current?.Resources;
            if (applicationResources != null && applicationResources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
