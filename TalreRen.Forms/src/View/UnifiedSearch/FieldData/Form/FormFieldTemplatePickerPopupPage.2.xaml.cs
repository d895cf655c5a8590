/*
 * Builds the popup page in code rather than from XAML. A toolbar with cancel and back-layer toggle
 * buttons sits above a backdrop whose back layer lists the form templates and whose front layer
 * shows a warning banner over a web view container. Cancel, the hardware back button and a tap on
 * the background all bind to the same CancelCommand.
 */
using Presentation.ViewModel.FormTemplateViewer;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.UnifiedSearch.FieldData.Form {

    public partial class FormFieldTemplatePickerPopupPage : BasePopupPage<FormFieldTemplatePickerViewModel> {

        public FormFieldTemplatePickerPopupPage() {
            // Must run before the page is used, because it sets the popup content, the style and
            // the CancelCommand bindings; its static lookups also need Application.Current to be
            // set.
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code; names are registered and the converters added before any
        /// FindStaticResource lookup uses them.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ResourceDictionary();
            var stackLayout = new StackLayout();
            var navigationPageToolbar = new NavigationPageToolbar();
            var cancelButton = new ImageButton();
            var showBackLayerButton = new ImageButton();
            var showBackLayerIcon = new FontImageSource();
            var showBackLayerBehavior = new CommandExecutabilityToVisibilityBehavior();
            var dismissBackLayerButton = new ImageButton();
            var dismissBackLayerIcon = new FontImageSource();
            var dismissBackLayerBehavior = new CommandExecutabilityToVisibilityBehavior();
            var backdropContentView = new BackdropContentView();
            var backLayerContainer = new ContentView();
            var materialFrame = new MaterialFrame();
            var formTemplateCollectionView = new CollectionView();
            var formTemplateItemTemplate = new DataTemplate();
            var frontLayerView = new BaseContentView<FormTemplateViewerViewModel>();
            var frontLayerGrid = new Grid();
            var bannerContentView = new BannerContentView();
            var bannerBehavior = new InformativeMessageToBannerBehavior();
            var webViewContainer = new ContentView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("This_FormFieldTemplatePickerPopupPage", this);
            if (StyleId == null)
                StyleId = "This_FormFieldTemplatePickerPopupPage";
            nameScope.RegisterName("BackdropContentView", backdropContentView);
            if (backdropContentView.StyleId == null)
                backdropContentView.StyleId = "BackdropContentView";
            nameScope.RegisterName("FormTemplateCollectionView", formTemplateCollectionView);
            if (formTemplateCollectionView.StyleId == null)
                formTemplateCollectionView.StyleId = "FormTemplateCollectionView";
            nameScope.RegisterName("WebViewContainer", webViewContainer);
            if (webViewContainer.StyleId == null)
                webViewContainer.StyleId = "WebViewContainer";
            This_FormFieldTemplatePickerPopupPage = this;
            BackdropContentView = backdropContentView;
            FormTemplateCollectionView = formTemplateCollectionView;
            WebViewContainer = webViewContainer;
            Resources = resources;

            var selectedFormTemplateBackgroundColorConverter = new BoolToObjectConverter {
                TrueObject = FindStaticResource("MDSecondaryColor"),
                FalseObject = FindStaticResource("MDSurfaceColor")
            };
            resources.Add("SelectedFormTemplateBackgroundColorConverter", selectedFormTemplateBackgroundColorConverter);
            var selectedFormTemplateForegroundColorConverter = new BoolToObjectConverter {
                TrueObject = FindStaticResource("MDOnSecondaryColor"),
                FalseObject = FindStaticResource("BodyTextColor")
            };
            resources.Add("SelectedFormTemplateForegroundColorConverter", selectedFormTemplateForegroundColorConverter);

            SetBinding(BasePopupPage.BackButtonCommandProperty, new Binding("CancelCommand"));
            SetBinding(BasePopupPage.BackgroundClickCommandProperty, new Binding("CancelCommand"));
            Style = (Style)FindStaticResource("FullScreenPopupPageStyle");
            SetDynamicResource(BasePopupPage.FrameBackgroundColorProperty, "MDPrimaryColor");
            SetValue(SafeAreaInsetEffect.InsetsProperty, SafeAreaInsets.Left | SafeAreaInsets.Right | SafeAreaInsets.Bottom);

            stackLayout.Orientation = StackOrientation.Vertical;

            var titleBinding = ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "UnifiedSearchProcessFormFieldTemplatePickerViewTitle" }).ProvideValue(null);
            navigationPageToolbar.SetBinding(NavigationPageToolbar.TitleProperty, titleBinding);

            cancelButton.Style = (Style)FindStaticResource("NavigationPageToolbarBackButtonImageButtonStyle");
            cancelButton.SetBinding(ImageButton.CommandProperty, new Binding("CancelCommand"));
            navigationPageToolbar.LeftToolbarViews.Add(cancelButton);

            showBackLayerButton.Style = (Style)FindStaticResource("NavigationPageToolbarImageButtonStyle");
            showBackLayerButton.SetBinding(ImageButton.CommandProperty, new Binding("ShowBackLayerCommand", source: backdropContentView));
            showBackLayerIcon.SetValue(Apply.StyleProperty, FindStaticResource("NavigationBarFontImageSourceStyle"));
            showBackLayerIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "FieldTemplateRevision" }).ProvideValue(null));
            showBackLayerButton.Source = showBackLayerIcon;
            showBackLayerBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding("ShowBackLayerCommand", source: backdropContentView));
            showBackLayerButton.Behaviors.Add(showBackLayerBehavior);
            navigationPageToolbar.RightToolbarViews.Add(showBackLayerButton);

            dismissBackLayerButton.Style = (Style)FindStaticResource("NavigationPageToolbarImageButtonStyle");
            dismissBackLayerButton.SetBinding(ImageButton.CommandProperty, new Binding("DismissBackLayerCommand", source: backdropContentView));
            dismissBackLayerIcon.SetValue(Apply.StyleProperty, FindStaticResource("NavigationBarFontImageSourceStyle"));
            dismissBackLayerIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "ExpanderExpanded" }).ProvideValue(null));
            dismissBackLayerButton.Source = dismissBackLayerIcon;
            dismissBackLayerBehavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding("DismissBackLayerCommand", source: backdropContentView));
            dismissBackLayerButton.Behaviors.Add(dismissBackLayerBehavior);
            navigationPageToolbar.RightToolbarViews.Add(dismissBackLayerButton);

            stackLayout.Children.Add(navigationPageToolbar);

            backdropContentView.HorizontalOptions = LayoutOptions.FillAndExpand;
            backdropContentView.VerticalOptions = LayoutOptions.FillAndExpand;
            backdropContentView.SetDynamicResource(BackdropContentView.FrontLayerContainerBackgroundColorProperty, "MDSurfaceColor");

            backLayerContainer.HeightRequest = (double)FindStaticResource("FieldTemplatePickerRevisionListContainerHeight");
            backLayerContainer.VerticalOptions = LayoutOptions.Start;
            materialFrame.Style = (Style)FindStaticResource("CardViewMaterialFrameStyle");
            materialFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ListViewBackgroundColor");
            materialFrame.VerticalOptions = LayoutOptions.Start;
            materialFrame.Padding = new Thickness(0);

            formTemplateCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("FormTemplates"));
            var formTemplateItemTemplateLoader = new cc {
                parentValues = new object[] { formTemplateItemTemplate, formTemplateCollectionView, materialFrame, backLayerContainer, backdropContentView, stackLayout, this },
                root = this
            };
            ((IDataTemplate)formTemplateItemTemplate).LoadTemplate = formTemplateItemTemplateLoader.LoadDataTemplate;
            formTemplateCollectionView.ItemTemplate = formTemplateItemTemplate;

            materialFrame.Content = formTemplateCollectionView;
            backLayerContainer.Content = materialFrame;
            backdropContentView.SetValue(BackdropContentView.BackLayerViewProperty, backLayerContainer);

            frontLayerView.SetBinding(BindingContextProperty, new Binding("ViewModel.FormTemplateViewerViewModel", source: this));
            frontLayerGrid.RowSpacing = 0;
            frontLayerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            frontLayerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            Grid.SetRow(bannerContentView, 0);
            bannerBehavior.SetBinding(InformativeMessageToBannerBehavior.InformativeMessageProperty, new Binding("ViewModel.FormTemplateViewerViewModel.WarningMessage", source: this));
            bannerBehavior.SetValue(InformativeMessageToBannerBehavior.LevelToBackgroundColorConverterProperty, new InformativeMessageLevelToBackgroundColorConverter());
            bannerBehavior.SetValue(InformativeMessageToBannerBehavior.LevelToForegroundColorConverterProperty, new InformativeMessageLevelToForegroundColorConverter());
            bannerBehavior.ActionButtonStyle = (Style)FindStaticResource("BannerActionButtonStyle");
            bannerContentView.Behaviors.Add(bannerBehavior);
            frontLayerGrid.Children.Add(bannerContentView);

            Grid.SetRow(webViewContainer, 1);
            frontLayerGrid.Children.Add(webViewContainer);

            frontLayerView.Content = frontLayerGrid;
            backdropContentView.SetValue(BackdropContentView.FrontLayerViewProperty, frontLayerView);
            stackLayout.Children.Add(backdropContentView);

            SetValue(BasePopupPage.PopupContentProperty, stackLayout);
        }

        /// <summary>
        /// Looks in the page's own resources first, so the two converters added here win over
        /// app-wide keys; otherwise falls back to the application dictionary, whose indexer throws
        /// if the key is absent.
        /// </summary>
        private object FindStaticResource(string key) {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
