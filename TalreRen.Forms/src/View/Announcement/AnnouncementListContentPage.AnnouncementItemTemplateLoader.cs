/*
 * Builds, in code, the visual tree for one announcement card and returns it as the content of a
 * data template. A card holds a four-row grid. The header area and the title banner overlap in it,
 * and the description sits below them. The header content comes from a template selector that
 * picks a layout by announcement type. Resources are looked up once through FindResource, except
 * the label styles, which stay dynamic.
 */
using Presentation.ViewModel.Announcement;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Forms.View.Announcement
{
    public partial class AnnouncementListContentPage :
        TalreRen.Forms.View.Base.BaseContentPage<AnnouncementListViewModel>
    {
        private sealed partial class AnnouncementItemTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                var rootGrid = new Grid();
                // Each call makes a new name scope, so the name registered below stays unique
                // within each created item.
                var nameScope = new NameScope();
                NameScope.SetNameScope(rootGrid, nameScope);

                var headerContainer = new Grid { StyleId = "HeaderContainer" };
                ((INameScope)nameScope).RegisterName("HeaderContainer", headerContainer);

                var card = new MaterialFrame
                {
                    Padding = new Thickness(0),
                    Margin = (Thickness)FindResource("MediumMarginAll"),
                    Style = (Style)FindResource("CardViewMaterialFrameStyle")
                };

                // Rows two and three are fixed at 40 units each. Any remaining height is split
                // 30:70 between the header row and the description row. For example, with 280
                // units the header gets 60 and the description gets 140.
                var cardGrid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(30, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(40) },
                        new RowDefinition { Height = new GridLength(40) },
                        new RowDefinition { Height = new GridLength(70, GridUnitType.Star) }
                    }
                };

                Grid.SetRow(headerContainer, 0);
                Grid.SetRowSpan(headerContainer, 2);
                // The item itself (".") is bound through the converter as the items source. The
                // template selector then supplies the header from the same item.
                headerContainer.SetBinding(BindableLayout.ItemsSourceProperty,
                    new Binding(".", converter: new ObjectToEnumerableConverter()));

                var templateSelector = new AnnouncementTypeDataTemplateSelector
                {
                    NewFeatureItemTemplate = root.CreateConfettiTemplate(),
                    InformationItemTemplate = root.CreateHeaderImageTemplate(),
                    WarningItemTemplate = root.CreateWarningBannerTemplate(),
                    CriticalItemTemplate = new DataTemplate(root.LoadDataTemplate)
                };
                BindableLayout.SetItemTemplateSelector(headerContainer, templateSelector);
                cardGrid.Children.Add(headerContainer);

                var descriptionLabel = new Label
                {
                    Margin = (Thickness)FindResource("MediumMarginAll"),
                    TextType = TextType.Html,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // A dynamic resource, unlike the FindResource values, updates the style if the
                // resource dictionary entry changes later.
                descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "BodyLabelStyle");
                descriptionLabel.SetBinding(Label.TextProperty, nameof(AnnouncementViewModel.Description));

                var descriptionScrollView = new ScrollView
                {
                    Padding = (Thickness)FindResource("MediumPaddingLeftRight"),
                    Content = descriptionLabel
                };
                Grid.SetRow(descriptionScrollView, 3);
                cardGrid.Children.Add(descriptionScrollView);

                var titleLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("MDOnPrimaryColor")
                };
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "TitleLabelStyle");
                titleLabel.SetBinding(Label.TextProperty, nameof(AnnouncementViewModel.Title));
                // The title's text size is adjusted by the effect rather than fixed by the style.
                titleLabel.SetValue(AutoSizeTextEffect.AutoSizeTextProperty, true);

                var titleFrame = new MaterialFrame
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = (Thickness)FindResource("MediumMarginLeftRight"),
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = (Color)FindResource("MDPrimaryColor"),
                    Content = titleLabel
                };
                Grid.SetRow(titleFrame, 1);
                // Spanning the two 40-unit rows and centred vertically, the banner straddles the
                // lower edge of the header, which covers rows 0 and 1.
                Grid.SetRowSpan(titleFrame, 2);
                cardGrid.Children.Add(titleFrame);

                card.Content = cardGrid;
                rootGrid.Children.Add(card);
                return rootGrid;
            }

            /// <summary>
            /// Root's resources are checked first, then the application's. The result is null when
            /// neither holds the key, and unboxing null to Thickness or Color at the call sites
            /// throws, so every key used must resolve.
            /// </summary>
            private object FindResource(string key)
            {
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
