/*
 * Builds the dashboard viewer page in code. The toolbar holds back, desktop/mobile, zoom and
 * dashboard-title buttons. An absolute layout holds a report-page button and an error view. Both
 * the page background and the error view follow ErrorMessage. When it is empty, the page uses the
 * surface colour and the error view is hidden. Otherwise the page turns primary and shows a
 * warning icon and the message. The zoom button is shown only while a zoom level exists and pinch
 * zoom is off. It opens a popup whose slider binds two-way to ZoomLevel.
 */
using Presentation.ViewModel.DashboardViewer;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;
using VariableMultiValueConverter = TalreRen.Toolkit.XF.Converters.VariableMultiValueConverter;

namespace TalreRen.Forms.View.DashboardViewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardViewerContentPage : BaseWithBannerContentPage<Presentation.ViewModel.DashboardViewer.DashboardViewerViewModel>
    {
        /// <summary>
        /// Builds the page in code; the page-level Resources must be assigned before any lookup of
        /// page-local keys, so the dictionary is set up first.
        /// </summary>
        private void InitializeComponent()
        {
            This_DashboardViewerContentPage = this;

            Resources = new ResourceDictionary
            {
                {
                    "PageBackgroundColorConverter",
                    new MultiConverter
                    {
                        new IsNullOrEmptyConverter(),
                        new BoolToObjectConverter
                        {
                            TrueObject = FindStaticResource("MDSurfaceColor"),
                            FalseObject = FindStaticResource("MDPrimaryColor")
                        }
                    }
                },
                {
                    "ZoomImageStyle",
                    new Style(typeof(Image))
                    {
                        Setters =
                        {
                            new Setter { Property = VisualElement.WidthRequestProperty, Value = FindStaticResource("SmallImageHeight") },
                            new Setter { Property = VisualElement.HeightRequestProperty, Value = FindStaticResource("SmallImageHeight") },
                            new Setter { Property = Xamarin.Forms.View.HorizontalOptionsProperty, Value = LayoutOptions.Center }
                        }
                    }
                },
                {
                    "ZoomFontImageSourceStyle",
                    new Style(typeof(FontImageSource))
                    {
                        Setters =
                        {
                            new Setter { Property = FontImageSource.ColorProperty, Value = new DynamicResource("BodyFontIconColor") }
                        }
                    }
                }
            };

            SetBinding(BackButtonCommandProperty, new Binding("CloseCommand"));
            SetBinding(BackgroundColorProperty, new Binding("ErrorMessage", converter: (IValueConverter)FindStaticResource("PageBackgroundColorConverter")));
            SetBinding(BannerInformativeMessageProperty, new Binding("WarningMessage"));
            SetValue(SafeAreaInsetEffect.InsetsProperty, SafeAreaInsets.Left | SafeAreaInsets.Right | SafeAreaInsets.Bottom);

            var toolbar = new NavigationPageToolbar();

            var backButton = new ImageButton
            {
                Style = (Style)FindStaticResource("NavigationPageToolbarBackButtonImageButtonStyle")
            };
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("CloseCommand"));
            toolbar.LeftToolbarViews.Add(backButton);

            var dashboardModeButton = new ImageButton
            {
                Style = (Style)FindStaticResource("NavigationPageToolbarBackButtonImageButtonStyle")
            };
            dashboardModeButton.SetBinding(ImageButton.CommandProperty, new Binding("SetDashboardModeCommand"));
            dashboardModeButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("DashboardMode",
                converter: new InvertEnumValueConverter
                {
                    FirstEnumValue = DashboardMode.Desktop,
                    SecondEnumValue = DashboardMode.Mobile
                }));
            var dashboardModeVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            dashboardModeVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding("SetDashboardModeCommand"));
            dashboardModeButton.Behaviors.Add(dashboardModeVisibilityBehavior);
            dashboardModeButton.SetBinding(ImageButton.SourceProperty, new Binding("DashboardMode",
                converter: new MultiConverter
                {
                    new EqualConverter(),
                    new BoolToObjectConverter
                    {
                        TrueObject = CreateFontImageSource("NavigationBarFontImageSourceStyle", "Computer"),
                        FalseObject = CreateFontImageSource("NavigationBarFontImageSourceStyle", "Phone")
                    }
                },
                converterParameter: DashboardMode.Desktop));
            toolbar.RightToolbarViews.Add(dashboardModeButton);

            var zoomButton = new ImageButton
            {
                Style = (Style)FindStaticResource("NavigationPageToolbarBackButtonImageButtonStyle")
            };
            ZoomNavigationBarImageButton = zoomButton;
            zoomButton.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
            {
                Converter = new VariableMultiValueConverter { ConditionType = MultiBindingCondition.All },
                Bindings =
                {
                    new Binding("ZoomLevel", converter: new IsNotNullOrEmptyConverter()),
                    new Binding("PinchZoomEnabled", converter: new InvertedBoolConverter())
                }
            });
            zoomButton.Source = CreateFontImageSource("NavigationBarFontImageSourceStyle", "Zoom");

            var showZoomPopupBehavior = new ShowPopupOnClickBehavior();
            showZoomPopupBehavior.SetValue(ShowPopupOnClickBehavior.ClickStragetyProperty, ClickStragety.Command);
            showZoomPopupBehavior.AnchorView = zoomButton;
            showZoomPopupBehavior.SetValue(ShowPopupOnClickBehavior.RelativeDisplayToAnchorViewProperty, RelativeDisplay.Bottom);

            var zoomPopup = new BasePopupPage();
            var zoomLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            zoomLayout.SetBinding(BindingContextProperty, new Binding("ViewModel", source: this));

            var zoomOutImage = new Image
            {
                Style = (Style)FindStaticResource("ZoomImageStyle"),
                Source = CreateFontImageSource("ZoomFontImageSourceStyle", "ZoomOut")
            };
            zoomLayout.Children.Add(zoomOutImage);

            var zoomSlider = new Slider
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var sliderBindingBehavior = new SliderBindingBehavior();
            sliderBindingBehavior.SetBinding(SliderBindingBehavior.MinimumProperty, new Binding("MinimumZoomLevel"));
            sliderBindingBehavior.SetBinding(SliderBindingBehavior.MaximumProperty, new Binding("MaxZoomLevel"));
            sliderBindingBehavior.SetBinding(SliderBindingBehavior.ValueProperty, new Binding("ZoomLevel", BindingMode.TwoWay));
            zoomSlider.Behaviors.Add(sliderBindingBehavior);
            zoomLayout.Children.Add(zoomSlider);

            var zoomInImage = new Image
            {
                Style = (Style)FindStaticResource("ZoomImageStyle"),
                Source = CreateFontImageSource("ZoomFontImageSourceStyle", "ZoomIn")
            };
            zoomLayout.Children.Add(zoomInImage);

            var zoomToFitButton = new ImageButton
            {
                Style = (Style)FindStaticResource("SmallFontIconImageButtonStyle")
            };
            zoomToFitButton.SetBinding(ImageButton.CommandProperty, new Binding("ZoomToFitCommand"));
            zoomToFitButton.Source = CreateFontImageSource("SmallBodyFontImageSourceStyle", "ZoomToFit");
            var zoomToFitEnabledBehavior = new CommandExecutabilityToIsEnabledBehavior();
            zoomToFitEnabledBehavior.SetBinding(CommandExecutabilityToIsEnabledBehavior.CommandProperty, new Binding("ZoomToFitCommand"));
            zoomToFitButton.Behaviors.Add(zoomToFitEnabledBehavior);
            zoomLayout.Children.Add(zoomToFitButton);

            zoomPopup.SetValue(BasePopupPage.PopupContentProperty, zoomLayout);
            showZoomPopupBehavior.SetValue(ShowPopupOnClickBehavior.PopupPageProperty, zoomPopup);
            zoomButton.Behaviors.Add(showZoomPopupBehavior);
            toolbar.RightToolbarViews.Add(zoomButton);

            var titleButton = new Button
            {
                Style = (Style)FindStaticResource("NavigationBarTitleViewButtonStyle")
            };
            titleButton.SetBinding(Button.TextProperty, new Binding("DashboardTitle"));
            titleButton.SetBinding(Button.CommandProperty, new Binding("PickDashboardCommand"));
            toolbar.SetValue(NavigationPageToolbar.TitleViewProperty, titleButton);
            NavigationPage.SetTitleView(this, toolbar);

            var container = new AbsoluteLayout();
            WebViewContainer = container;

            var pickReportPageButton = new ImageButton
            {
                Style = (Style)FindStaticResource("NormalFloatingActionImageButtonStyle")
            };
            pickReportPageButton.SetBinding(ImageButton.CommandProperty, new Binding("PickReportPageCommand"));
            AbsoluteLayout.SetLayoutBounds(pickReportPageButton, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(pickReportPageButton, AbsoluteLayoutFlags.PositionProportional);
            var pickReportPageVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            pickReportPageVisibilityBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding("PickReportPageCommand"));
            pickReportPageButton.Behaviors.Add(pickReportPageVisibilityBehavior);
            pickReportPageButton.Source = CreateFontImageSource("FloatingActionButtonFontImageSourceStyle", "DashboardReport");
            container.Children.Add(pickReportPageButton);

            var errorGrid = new Grid();
            errorGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("ErrorMessage", converter: new IsNotNullOrEmptyConverter()));
            AbsoluteLayout.SetLayoutBounds(errorGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(errorGrid, AbsoluteLayoutFlags.SizeProportional);
            errorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
            errorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });

            var warningIconView = new ContentView();
            Grid.SetRow(warningIconView, 0);
            var warningImage = new Image
            {
                HeightRequest = (double)FindStaticResource("BigAnimationViewHeight"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var warningImageSource = new FontImageSource
            {
                Size = (double)FindStaticResource("BigAnimationViewHeight")
            };
            warningImageSource.SetValue(Apply.FontIconProperty, ProvideFontIcon("Warning"));
            warningImageSource.SetDynamicResource(FontImageSource.ColorProperty, "MDOnPrimaryColor");
            warningImage.Source = warningImageSource;
            warningIconView.Content = warningImage;
            errorGrid.Children.Add(warningIconView);

            var errorMessageView = new ContentView();
            Grid.SetRow(errorMessageView, 1);
            var errorMessageFrame = new MaterialFrame
            {
                Style = (Style)FindStaticResource("CardViewMaterialFrameStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            var errorMessageLabel = new Label();
            errorMessageLabel.SetBinding(Label.TextProperty, new Binding("ErrorMessage"));
            errorMessageFrame.Content = errorMessageLabel;
            errorMessageView.Content = errorMessageFrame;
            errorGrid.Children.Add(errorMessageView);

            container.Children.Add(errorGrid);

            SetValue(PageContentProperty, container);
        }

        private object FindStaticResource(string key)
        {
            // The page dictionary is checked first so page-local keys like "ZoomImageStyle"
            // resolve; anything else falls back to the application dictionary, whose indexer
            // throws if the key is absent there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources.Get(key);
        }

        private FontImageSource CreateFontImageSource(string styleKey, string iconName)
        {
            // Each call returns a new source, so no two views share one; the mode button's two
            // icons and the others each get their own.
            var source = new FontImageSource();
            source.SetValue(Apply.StyleProperty, FindStaticResource(styleKey));
            source.SetValue(Apply.FontIconProperty, ProvideFontIcon(iconName));
            return source;
        }

        private static object ProvideFontIcon(string iconName)
        {
            // ProvideValue is called with a null service provider, so the extension must not need
            // one.
            return ((IMarkupExtension)new FontIconRegistryExtension { IconName = iconName }).ProvideValue(null);
        }
    }
}
