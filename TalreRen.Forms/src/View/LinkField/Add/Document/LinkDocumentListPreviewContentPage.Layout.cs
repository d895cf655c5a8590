/*
 * Lays out the document preview page in code. A horizontal carousel over Documents fills the first
 * grid row. Below it, a scrollable row of indicators built from the same Documents is shown only
 * when Documents.Count is at least 1. The title-bar toolbar binds its back and link buttons to
 * BackCommand and LinkDocumentsCommand.
 */
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.i18n;
using Presentation.ViewModel.LinkField.Add.Document;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using CarouselViewControl = global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl;
using CarouselViewOrientation = global::CarouselView.FormsPlugin.Abstractions.CarouselViewOrientation;

namespace TalreRen.Forms.View.LinkField.Add.Document
{
    public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel>
    {
        /// <summary>
        /// Builds the page in code. Page resources are added first so FindStaticResource can
        /// resolve the local styles; styles looked up elsewhere come from application resources.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            var carouselInterPageSpacing = new OnIdiom<int> { Phone = 10, Tablet = 20 };
            resources.Add("CarouselInterPageSpacing", carouselInterPageSpacing);
            resources.Add("ImageRowHeight", new OnIdiom<GridLength> { Phone = new GridLength(270), Tablet = new GridLength(450) });
            resources.Add("SelectedImageButtonStyle", new Style(typeof(ImageButton))
            {
                BasedOn = FindStaticResource<Style>("SmallFloatingActionImageButtonStyle"),
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("MDSecondaryColor") },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 1d }
                }
            });
            resources.Add("UnselectedImageButtonStyle", new Style(typeof(ImageButton))
            {
                BasedOn = FindStaticResource<Style>("SmallFloatingActionImageButtonStyle"),
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("MDSecondaryLightColor") },
                    new Setter { Property = VisualElement.OpacityProperty, Value = 0.7 }
                }
            });
            resources.Add("TableViewRowHeight", new OnIdiom<int> { Phone = 55, Tablet = 65 });

            SetDynamicResource(BackgroundColorProperty, "ListViewBackgroundColor");
            this.SetBinding(BackButtonCommandProperty, "BackCommand");
            this.SetBinding(BannerInformativeMessageProperty, "InformativeMessage");
            SetValue(SafeAreaInsetEffect.InsetsProperty, SafeAreaInsets.Left | SafeAreaInsets.Right | SafeAreaInsets.Bottom);

            var toolbar = new NavigationPageToolbar();
            toolbar.SetBinding(NavigationPageToolbar.TitleProperty, Translate("LinkFieldAddDocumentLinkDocumentPreviewListViewTitle"));

            var backButton = new ImageButton
            {
                Style = FindStaticResource<Style>("NavigationPageToolbarBackButtonImageButtonStyle")
            };
            backButton.SetBinding(ImageButton.CommandProperty, "BackCommand");
            toolbar.LeftToolbarViews.Add(backButton);

            var linkButton = new Button
            {
                Style = FindStaticResource<Style>("NavigationPageToolbarButtonStyle")
            };
            linkButton.SetBinding(Button.TextProperty, Translate("LinkFieldAddDocumentLinkDocumentPreviewListViewLinkButtonTitle"));
            linkButton.SetBinding(Button.CommandProperty, "LinkDocumentsCommand");
            toolbar.RightToolbarViews.Add(linkButton);

            NavigationPage.SetTitleView(this, toolbar);

            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            CarouselView = new TalreRen.Forms.Controls.CarouselView();
            Grid.SetRow(CarouselView, 0);
            CarouselView.SetValue(CarouselViewControl.OrientationProperty, CarouselViewOrientation.Horizontal);
            CarouselView.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            CarouselView.SetBinding(CarouselViewControl.ItemsSourceProperty, "Documents");
            CarouselView.SetValue(CarouselViewControl.InfiniteScrollingProperty, false);
            CarouselView.SetValue(CarouselViewControl.ShowIndicatorsProperty, false);
            CarouselView.InterPageSpacing = carouselInterPageSpacing;

            var documentTemplate = new DataTemplate(CreateDocumentPreviewView);
            CarouselView.SetValue(CarouselViewControl.ItemTemplateProperty, documentTemplate);
            contentGrid.Children.Add(CarouselView);

            var indicatorScrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal
            };
            Grid.SetRow(indicatorScrollView, 1);

            var documentCountConverter = new NumberInRangeConverter
            {
                Min = 1m,
                MinOperator = ComaprisonMode.Inclusive
            };
            indicatorScrollView.SetBinding(
                VisualElement.IsVisibleProperty,
                new Binding("Documents.Count", converter: ((IMarkupExtension<IValueConverter>)documentCountConverter).ProvideValue(null)));
            indicatorScrollView.Margin = FindStaticResource<Thickness>("SmallMarginTopBottom");

            var indicatorLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            indicatorLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Documents");
            indicatorLayout.Spacing = FindStaticResource<double>("CustomIndicatorViewSpacing");
            indicatorLayout.Margin = new Thickness(1);

            var indicatorTemplate = CreateIndicatorTemplate();
            BindableLayout.SetItemTemplate(indicatorLayout, indicatorTemplate);

            indicatorScrollView.Content = indicatorLayout;
            contentGrid.Children.Add(indicatorScrollView);

            SetValue(PageContentProperty, contentGrid);
        }

        private static BindingBase Translate(string key)
        {
            // Yields a binding, so translated text follows language changes.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Looks in page resources, then application resources, and returns default(T) when the key
        /// is in neither, for example a null Style.
        /// </summary>
        private T FindStaticResource<T>(string key)
        {
            // Page resources are searched first, so a local key such as SelectedImageButtonStyle
            // hides an application resource with the same name.
            if (Resources.TryGetValue(key, out var value)
                || (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value)))
            {
                // The stored value must already be of type T. A spacing stored as an int and read
                // as double throws here.
                return (T)value;
            }

            return default(T);
        }
    }
}
