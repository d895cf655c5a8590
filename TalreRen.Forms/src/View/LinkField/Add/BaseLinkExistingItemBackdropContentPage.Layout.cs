/*
 * Builds in code the visual tree of an abstract backdrop page for choosing existing items to link:
 * a paginated result list under a header, plus a bottom sheet that shows the selected items.
 * InitializeComponent registers page resources and page-level bindings, installs a custom toolbar
 * as the title view, and then composes the front layer from CreateLayoutContent and
 * CreateBottomSheetView. Bindings without a source resolve against the page's BindingContext
 * (BackCommand, ResultTitle), while those with source: this read page properties that subclasses
 * must provide (ResultSource, SearchInProgress, the backdrop commands). Styles, sizes and colors
 * come from Application.Current.Resources through FindStaticResource, so those keys must already
 * be registered.
 */
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Resources.i18n;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.LinkField.Add
{
    public abstract partial class BaseLinkExistingItemBackdropContentPage : BaseBackdropContentPage
    {
        /// <summary>
        /// Assigned to the page itself as the first step of InitializeComponent.
        /// </summary>
        private BaseLinkExistingItemBackdropContentPage This_BaseLinkExistingItemBackdropContentPage;
        /// <summary>
        /// Holds the sheet created in InitializeComponent, which is stored here before it is handed
        /// to the layout.
        /// </summary>
        private BottomSheetView BottomSheetView;

        /// <summary>
        /// Keeps the page-level resources in a fresh dictionary on this page, while
        /// FindStaticResource reads only application resources, so keys such as
        /// HeaderContainerViewHeight are not reachable through it. The peek-height binding uses
        /// RelativeBindingSource.Self, so its path starts at the layout's own BottomSheetView
        /// property; it only resolves once that property is set a few lines later and the sheet
        /// content has a parent with a Y.
        /// </summary>
        private void InitializeComponent()
        {
            This_BaseLinkExistingItemBackdropContentPage = this;

            var headerContainerViewHeight = new OnPlatform<GridLength>();
            headerContainerViewHeight.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "45" });
            headerContainerViewHeight.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "40" });

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("HeaderContainerViewHeight", headerContainerViewHeight);
            resources.Add("ItemSelectedBackgroundColorConverter", new BoolToObjectConverter
            {
                TrueObject = FindStaticResource("SelectedCardViewBackgroundColor"),
                FalseObject = FindStaticResource("NormalCardViewBackgroundColor")
            });

            SetDynamicResource(VisualElement.BackgroundColorProperty, "MDPrimaryColor");
            SetBinding(BackdropContentPage.BackButtonCommandProperty, new Binding("BackCommand"));
            SetValue(SafeAreaInsetEffect.InsetsProperty, SafeAreaInsets.Left | SafeAreaInsets.Right | SafeAreaInsets.Bottom);

            NavigationPage.SetTitleView(this, CreateNavigationPageToolbar());

            var layoutWithBottomSheetView = new LayoutWithBottomSheetView();
            layoutWithBottomSheetView.SetBinding(
                LayoutWithBottomSheetView.BottomSheetPeekHeightProperty,
                new Binding("BottomSheetView.SheetContentView.Parent.Y", source: RelativeBindingSource.Self));
            layoutWithBottomSheetView.SetValue(LayoutWithBottomSheetView.LayoutContentProperty, CreateLayoutContent(headerContainerViewHeight));

            BottomSheetView = CreateBottomSheetView();
            layoutWithBottomSheetView.SetValue(LayoutWithBottomSheetView.BottomSheetViewProperty, BottomSheetView);

            SetValue(BackdropContentPage.FrontLayerViewProperty, layoutWithBottomSheetView);
        }

        /// <summary>
        /// The title and back button bind to the BindingContext, while the two right-hand buttons
        /// bind to commands on the page itself, and each right-hand button gets a behavior bound to
        /// that same command.
        /// </summary>
        private NavigationPageToolbar CreateNavigationPageToolbar()
        {
            var toolbar = new NavigationPageToolbar();
            toolbar.SetBinding(NavigationPageToolbar.TitleProperty, new Binding("Title"));

            var backButton = new ImageButton
            {
                Style = (Style)FindStaticResource("NavigationPageToolbarBackButtonImageButtonStyle")
            };
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("BackCommand"));
            toolbar.LeftToolbarViews.Add(backButton);

            var showBackLayerButton = new ImageButton
            {
                Style = (Style)FindStaticResource("NavigationPageToolbarImageButtonStyle"),
                Source = CreateFontImageSource("NavigationBarFontImageSourceStyle", "Search")
            };
            // source: this is needed because ShowBackLayerCommand is a page property rather than a
            // view-model property.
            showBackLayerButton.SetBinding(ImageButton.CommandProperty, new Binding("ShowBackLayerCommand", source: this));
            showBackLayerButton.Behaviors.Add(CreateVisibilityBehavior("ShowBackLayerCommand"));
            toolbar.RightToolbarViews.Add(showBackLayerButton);

            var dismissBackLayerButton = new ImageButton
            {
                Style = (Style)FindStaticResource("NavigationPageToolbarImageButtonStyle"),
                Source = CreateFontImageSource("NavigationBarFontImageSourceStyle", "ExpanderExpanded")
            };
            dismissBackLayerButton.SetBinding(ImageButton.CommandProperty, new Binding("DismissBackLayerCommand", source: this));
            dismissBackLayerButton.Behaviors.Add(CreateVisibilityBehavior("DismissBackLayerCommand"));
            toolbar.RightToolbarViews.Add(dismissBackLayerButton);

            return toolbar;
        }

        /// <summary>
        /// The header row height comes from the OnPlatform value, for example 45 on iOS and 40 on
        /// Android, while row 1 holds the separator. Column 0 stretches for the title and columns 1
        /// and 2 size to the select-all and deselect-all buttons.
        /// </summary>
        private AbsoluteLayout CreateLayoutContent(OnPlatform<GridLength> headerContainerViewHeight)
        {
            var headerGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = headerContainerViewHeight },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            headerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "HeaderContainerBackgroundColor");

            var resultTitleLabel = new Label
            {
                Style = (Style)FindStaticResource("HeaderLabelStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            resultTitleLabel.SetBinding(Label.TextProperty, new Binding("ResultTitle"));
            // Ties the label to the page's SearchInProgress flag through
            // ReplaceWithActivityIndicatorBehavior.
            var activityIndicatorBehavior = new ReplaceWithActivityIndicatorBehavior();
            activityIndicatorBehavior.SetBinding(
                ReplaceWithActivityIndicatorBehavior.ShowActivityIndicatorProperty,
                new Binding("SearchInProgress", source: this));
            resultTitleLabel.Behaviors.Add(activityIndicatorBehavior);
            headerGrid.Children.Add(resultTitleLabel, 0, 0);

            headerGrid.Children.Add(CreateHeaderImageButton("SelectAllItemCommand", "SelectAll"), 1, 0);
            headerGrid.Children.Add(CreateHeaderImageButton("DeselectAllItemCommand", "DeselectAll"), 2, 0);

            var separator = new BoxView
            {
                Style = (Style)FindStaticResource("HeaderContainerSeparatorBoxViewStyle")
            };
            // Row 1 with a span of 3 lays the separator under the whole header, beneath the title
            // and both buttons.
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 3);
            headerGrid.Children.Add(separator);

            // ItemsSource is not set on the CollectionView itself, because the pagination behavior
            // receives ResultSource and feeds the view in PageSize chunks.
            var resultCollectionView = new CollectionView();
            resultCollectionView.SetBinding(ItemsView.ItemTemplateProperty, new Binding("ResultDataTemplate", source: this));
            var paginationBehavior = new CollectionViewItemsSourcePaginationBehavior();
            paginationBehavior.SetBinding(
                CollectionViewItemsSourcePaginationBehavior.ItemsSourceProperty,
                new Binding("ResultSource", source: this));
            // Both values are unboxed straight to int, so a missing key or a non-int resource
            // throws here while the page is being built.
            paginationBehavior.PageSize = (int)FindStaticResource("FinderCollectionViewPageSize");
            paginationBehavior.RemainingItemThreshold = (int)FindStaticResource("FinderCollectionViewRemainingItemThreshold");
            resultCollectionView.Behaviors.Add(paginationBehavior);

            var stackLayout = new StackLayout();
            // With AbsoluteLayoutFlags.All, the bounds (0, 0, 1, 1) are proportional, so the stack
            // starts at the top-left and fills the full width and height of the AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(stackLayout, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(stackLayout, AbsoluteLayoutFlags.All);
            stackLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "ListViewBackgroundColor");
            stackLayout.Children.Add(headerGrid);
            stackLayout.Children.Add(resultCollectionView);

            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(stackLayout);
            return absoluteLayout;
        }

        private BottomSheetView CreateBottomSheetView()
        {
            var bottomSheetView = new BottomSheetView();
            // default(DraggableHeightCalculationStrategy) is the enum's zero value.
            bottomSheetView.SetValue(BottomSheetView.DraggableHeightCalculationStrategyProperty, default(DraggableHeightCalculationStrategy));
            bottomSheetView.SetValue(BottomSheetView.RejectDragGestureFromContentViewProperty, true);

            // BindingContext = this makes source-less bindings inside the header resolve on the
            // page. ToggleBottomSheetCommand is therefore read from the page, and the view model
            // is reached through paths that start with "BindingContext.".
            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                Margin = (Thickness)FindStaticResource("SmallMarginAll"),
                BindingContext = this
            };
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ToggleBottomSheetCommand"));
            headerGrid.GestureRecognizers.Add(tapGestureRecognizer);

            var linkNewButton = new ImageButton
            {
                Style = (Style)FindStaticResource("SmallSecondaryFloatingActionImageButtonStyle"),
                VerticalOptions = LayoutOptions.Center,
                Source = CreateFontImageSource("SmallSecondaryFloatingActionButtonFontImageSourceStyle", "LinkNew")
            };
            linkNewButton.SetBinding(ImageButton.CommandProperty, new Binding("LinkNewItemCommand", source: this));
            linkNewButton.Behaviors.Add(CreateVisibilityBehavior("LinkNewItemCommand"));
            headerGrid.Children.Add(linkNewButton, 0, 0);

            var selectedCountLabel = new Label
            {
                Style = (Style)FindStaticResource("BottomSheetHeaderLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Reaches through the page to the view model's SelectedCountTitle, because the grid's
            // BindingContext is the page.
            selectedCountLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.SelectedCountTitle"));
            headerGrid.Children.Add(selectedCountLabel, 1, 0);

            var doneButton = new Button
            {
                Style = (Style)FindStaticResource("BottomSheetButtonStyle"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            // TranslateExtension is called with a null service provider, and the binding it
            // returns supplies the localized "Done" text.
            doneButton.SetBinding(
                Button.TextProperty,
                ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "ButtonDoneTitle" }).ProvideValue(null));
            doneButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DoneCommand"));
            headerGrid.Children.Add(doneButton, 2, 0);

            bottomSheetView.SetValue(BottomSheetView.HeaderViewProperty, headerGrid);

            var selectedItemsCollectionView = new CollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            selectedItemsCollectionView.SetDynamicResource(VisualElement.BackgroundColorProperty, "ListViewBackgroundColor");
            // Binds to the page with a BindingContext path, so the list follows the view model's
            // SelectedItems even when the page's BindingContext is replaced.
            selectedItemsCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("BindingContext.SelectedItems", source: this));
            selectedItemsCollectionView.SetBinding(ItemsView.ItemTemplateProperty, new Binding("SelectedItemDataTemplate", source: this));
            bottomSheetView.SetValue(BottomSheetView.SheetContentViewProperty, selectedItemsCollectionView);

            return bottomSheetView;
        }

        /// <summary>
        /// Creates a header button with one command path used twice, for the command binding and
        /// for the visibility behavior. For example, ("SelectAllItemCommand", "SelectAll") binds
        /// the page's SelectAllItemCommand and shows the SelectAll icon.
        /// </summary>
        private ImageButton CreateHeaderImageButton(string commandPath, string iconName)
        {
            var button = new ImageButton
            {
                Style = (Style)FindStaticResource("SmallFontIconImageButtonStyle")
            };
            button.SetBinding(ImageButton.CommandProperty, new Binding(commandPath, source: this));

            var source = CreateFontImageSource("NormalImageButtonFontImageSourceStyle", iconName);
            // The color is set as a dynamic resource on the source, after the style has been
            // applied, so the icon follows the theme's header foreground color.
            source.SetDynamicResource(FontImageSource.ColorProperty, "OnHeaderContainerBackgroundColor");
            button.Source = source;

            button.Behaviors.Add(CreateVisibilityBehavior(commandPath));
            return button;
        }

        /// <summary>
        /// The style and the icon are applied through the Apply attached properties. The icon comes
        /// from FontIconRegistryExtension, which is called with a null service provider.
        /// </summary>
        private FontImageSource CreateFontImageSource(string styleKey, string iconName)
        {
            var source = new FontImageSource();
            source.SetValue(Apply.StyleProperty, FindStaticResource(styleKey));
            source.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = iconName }).ProvideValue(null));
            return source;
        }

        private CommandExecutabilityToVisibilityBehavior CreateVisibilityBehavior(string commandPath)
        {
            var behavior = new CommandExecutabilityToVisibilityBehavior();
            // The behavior reads the same page command that the owning control binds, using
            // source: this.
            behavior.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding(commandPath, source: this));
            return behavior;
        }

        /// <summary>
        /// Looks only in the application-wide dictionary, never in this page's Resources, and needs
        /// Application.Current to exist when the page is built.
        /// </summary>
        private static object FindStaticResource(string key)
        {
            return Application.Current.Resources.Get(key);
        }
    }
}
