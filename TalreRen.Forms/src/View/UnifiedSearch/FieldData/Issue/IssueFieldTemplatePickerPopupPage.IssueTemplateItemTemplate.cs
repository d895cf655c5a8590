/*
 * Builds, in code, the card shown for each issue template in the picker popup: a transparent
 * content view holding a styled frame, whose grid places an icon spanning two rows beside a date
 * line and a message line. The frame background, the icon color and both label colors follow the
 * item's IsSelected value through converters. Tapping the frame sends the item to the popup page's
 * selection command. Styles, sizes and converters are looked up by key through FindResource, which
 * searches the elements in parentValues before the application's resources.
 */
namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Issue {
    using System.Linq;
    using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
    using TalreRen.Forms.View.Base;
    using TalreRen.Toolkit.XF.Behaviors;
    using TalreRen.Toolkit.XF.Controls;
    using TalreRen.Toolkit.XF.Resources.FontIcon;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class IssueFieldTemplatePickerPopupPage : BasePopupPage<IssueFieldTemplatePickerViewModel> {
        
        private sealed partial class IssueTemplateItemTemplate {
            
            internal object LoadDataTemplate() {
                // The first IssueFieldTemplatePickerPopupPage in parentValues, or null if there is
                // none, becomes the source of the tap command binding below.
                var page = parentValues.OfType<IssueFieldTemplatePickerPopupPage>().FirstOrDefault();
                
                var itemView = new BaseContentView<IssueTemplateViewModel>();
                itemView.BackgroundColor = Color.Transparent;
                
                var frame = new MaterialFrame();
                frame.Style = (Style)FindResource("CollectionItemCardViewMaterialFrameStyle");
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedIssueTemplateBackgroundColorConverter")));
                
                var tapGestureRecognizer = new TapGestureRecognizer();
                // The command is bound on the page rather than the item, because the item's
                // binding context is the template entry and not the popup's view model.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ViewModel.SelectIssueTemplateCommand", source: page));
                // The "." path passes the tapped item's whole binding context as the command
                // parameter, so the command receives the item that was tapped.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                frame.GestureRecognizers.Add(tapGestureRecognizer);
                
                var grid = new Grid();
                grid.RowSpacing = 0d;
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Column 0 sizes itself to the icon, and column 1 takes all of the remaining width
                // for the two labels.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                
                var icon = new Xamarin.Forms.Image();
                Grid.SetRow(icon, 0);
                Grid.SetColumn(icon, 0);
                // Spanning both auto-height rows lets the vertically centered icon sit beside both
                // the date and the message.
                Grid.SetRowSpan(icon, 2);
                icon.VerticalOptions = LayoutOptions.Center;
                // The resource is unboxed to double, so the key must resolve to a double. A
                // missing key makes FindResource return null, and the unboxing cast then throws.
                icon.HeightRequest = (double)FindResource("NormalBodyFontIconSize");
                icon.WidthRequest = (double)FindResource("NormalBodyFontIconSize");
                
                var iconSource = new FontImageSource();
                iconSource.SetValue(Apply.StyleProperty, FindResource("NormalBodyFontImageSourceStyle"));
                iconSource.SetBinding(FontImageSource.ColorProperty, new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedIssueTemplateForegroundColorConverter")));
                var fontIcon = new FontIconRegistryExtension { IconName = "FieldTemplateRevision" };
                // The markup extension is evaluated directly with a null service provider, and its
                // result is applied as the image source's font icon.
                iconSource.SetValue(Apply.FontIconProperty, ((IMarkupExtension)fontIcon).ProvideValue(null));
                icon.Source = iconSource;
                grid.Children.Add(icon);
                
                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 0);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextColorProperty, new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedIssueTemplateForegroundColorConverter")));
                dateLabel.SetBinding(Label.TextProperty, new Binding("Date"));
                grid.Children.Add(dateLabel);
                
                var messageLabel = new Label();
                Grid.SetRow(messageLabel, 1);
                Grid.SetColumn(messageLabel, 1);
                messageLabel.Style = (Style)FindResource("CaptionLabelStyle");
                messageLabel.SetBinding(Label.TextColorProperty, new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedIssueTemplateForegroundColorConverter")));
                messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));
                grid.Children.Add(messageLabel);
                
                frame.Content = grid;
                itemView.Content = frame;
                return itemView;
            }
            
            /// <summary>
            /// The first element in parentValues whose Resources contain the key wins, and entries
            /// that are not VisualElements are skipped. If no element has the key, the
            /// application's resources are checked next. The method returns null when the key is
            /// found nowhere or when Application.Current is null.
            /// </summary>
            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value)) {
                        return value;
                    }
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue)) {
                    return applicationValue;
                }
                return null;
            }
        }
    }
}
