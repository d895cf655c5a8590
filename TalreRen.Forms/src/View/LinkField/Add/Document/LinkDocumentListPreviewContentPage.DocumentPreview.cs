/*
 * Builds, in code, the card shown for one document in the link-document preview carousel.
 * CreateDocumentPreviewView assembles a four-row grid from the other factory methods, and each
 * child sets its own grid row: banner 0, thumbnail 1, name entry 2, details 3. The details row has
 * two variants. A TableView-based one is used on iOS and a StackLayout/BindableLayout-based one on
 * Android, and both show the same info rows and the same "DocumentActions" list. Every binding
 * path is relative, so it resolves against the BindingContext the returned view inherits. Shared
 * values come from FindResource, which reads page resources first and then application resources.
 */
namespace TalreRen.Forms.View.LinkField.Add.Document;

using System.Collections;
using System.Collections.Generic;
using FFImageLoading.Forms;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.Converters;
using TalreRen.Forms.Resource;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using TalreRen.Toolkit.XF.Resources.i18n;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LinkDocumentListPreviewContentPage : BaseWithBannerContentPage<LinkDocumentListPreviewViewModel>
{
    private object CreateDocumentPreviewView()
    {
        // Row heights: the banner, name entry and details rows use Auto, Auto and Star, so the
        // details take whatever height is left. The thumbnail row uses the "ImageRowHeight"
        // resource, which may vary per idiom.
        var documentGrid = new Grid { RowSpacing = 0d };
        documentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        documentGrid.RowDefinitions.Add(new RowDefinition { Height = FindResource<GridLength>("ImageRowHeight") });
        documentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        documentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

        // These factories set Grid.SetRow themselves, so adding them in any order keeps the same
        // layout. Moving a row also means changing the matching SetRow call.
        documentGrid.Children.Add(CreateBanner());
        documentGrid.Children.Add(CreateThumbnailLayout());
        documentGrid.Children.Add(CreateDocumentNameEntry());

        // Both detail variants are built here even though only one is shown. The cast below picks
        // the value for the running platform through OnPlatform's implicit conversion.
        var documentDetails = new OnPlatform<ContentView>();
        documentDetails.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = CreateTableDocumentDetails() });
        documentDetails.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = CreateStackDocumentDetails() });
        documentGrid.Children.Add((ContentView)documentDetails);

        var cardFrame = new MaterialFrame
        {
            Margin = FindResource<Thickness>("SmallMarginAll"),
            Style = FindResource<Style>("CardViewMaterialFrameStyle"),
            Content = documentGrid
        };

        var cardContainer = new ContentView { Content = cardFrame };
        // The card's height follows the CarouselView's height, so each carousel item fills the
        // visible area. The ScrollView around it only scrolls when the card's content is taller
        // than that.
        cardContainer.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: CarouselView));

        var documentView = new BaseContentView<LinkDocumentPreviewViewModel>
        {
            Content = new ScrollView { Content = cardContainer }
        };
        // A headless layout is left out of the native view tree, which saves a renderer. This only
        // works while the view sets no visual properties such as a background.
        CompressedLayout.SetIsHeadless(documentView, true);
        return documentView;
    }

    private BannerContentView CreateBanner()
    {
        // The two level-to-colour converters are fixed instances set with SetValue. Only the
        // message itself is a binding, so the banner's content changes with "InformativeMessage".
        var bannerBehavior = new InformativeMessageToBannerBehavior
        {
            ActionButtonStyle = FindResource<Style>("BannerActionButtonStyle")
        };
        bannerBehavior.SetBinding(InformativeMessageToBannerBehavior.InformativeMessageProperty, "InformativeMessage");
        bannerBehavior.SetValue(InformativeMessageToBannerBehavior.LevelToBackgroundColorConverterProperty, new InformativeMessageLevelToBackgroundColorConverter());
        bannerBehavior.SetValue(InformativeMessageToBannerBehavior.LevelToForegroundColorConverterProperty, new InformativeMessageLevelToForegroundColorConverter());

        var banner = new BannerContentView();
        banner.Behaviors.Add(bannerBehavior);
        Grid.SetRow(banner, 0);
        return banner;
    }

    private AbsoluteLayout CreateThumbnailLayout()
    {
        // The placeholder icon is shown while the thumbnail stream loads. ProvideValue is called
        // with a null service provider because there is no XAML context here.
        var thumbnailImage = new TalreRen.Toolkit.XF.Controls.Image
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            LoadingPlaceholder = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Name = "icon-file.svg" }).ProvideValue(null)
        };
        // The bound value is a thumbnail provider, not an image. The converter turns it into the
        // ImageSource the control loads.
        thumbnailImage.SetBinding(CachedImage.SourceProperty, new Binding("AsyncDocumentThumbnailProvider", converter: new StreamProviderToImageSourceConverter()));

        var thumbnailFrame = new MaterialFrame
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            Style = FindResource<Style>("ThumbnailImageMaterialFrameStyle"),
            Margin = FindResource<Thickness>("SmallMarginAll"),
            Content = thumbnailImage
        };

        var thumbnailContainer = new ContentView
        {
            Padding = FindResource<Thickness>("MediumPaddingAll"),
            Content = thumbnailFrame
        };
        // Under SizeProportional, width and height 1 mean 100% of the AbsoluteLayout, while x and
        // y 0 stay absolute. The thumbnail therefore fills the whole cell.
        AbsoluteLayout.SetLayoutBounds(thumbnailContainer, new Rectangle(0d, 0d, 1d, 1d));
        AbsoluteLayout.SetLayoutFlags(thumbnailContainer, AbsoluteLayoutFlags.SizeProportional);

        var removeIcon = new FontImageSource();
        // A dynamic resource, unlike FindResource's one-time lookup, updates the icon colour if
        // "MDOnPrimaryColor" is replaced at run time.
        removeIcon.SetDynamicResource(FontImageSource.ColorProperty, "MDOnPrimaryColor");
        removeIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Delete" }).ProvideValue(null));

        var removeButton = new ImageButton
        {
            Style = FindResource<Style>("SmallFloatingActionImageButtonStyle"),
            Source = removeIcon
        };
        removeButton.SetBinding(ImageButton.CommandProperty, "RemoveCommand");

        var removeButtonContainer = new ContentView { Content = removeButton };
        // With PositionProportional, x 1 and y 0 put the button in the top-right corner. Width and
        // height of -1 are AbsoluteLayout's auto-size, so the button keeps its natural size.
        AbsoluteLayout.SetLayoutBounds(removeButtonContainer, new Rectangle(1d, 0d, -1d, -1d));
        AbsoluteLayout.SetLayoutFlags(removeButtonContainer, AbsoluteLayoutFlags.PositionProportional);

        var thumbnailLayout = new AbsoluteLayout();
        // Later children draw above earlier ones. The remove button is added second so it overlaps
        // the thumbnail instead of being hidden by it.
        thumbnailLayout.Children.Add(thumbnailContainer);
        thumbnailLayout.Children.Add(removeButtonContainer);
        Grid.SetRow(thumbnailLayout, 1);
        return thumbnailLayout;
    }

    private MaterialEntry CreateDocumentNameEntry()
    {
        // The validation behavior gets its rule object from "DocumentNameRule" through a binding,
        // so the view model can swap the rule.
        var nameValidationBehavior = new MaterialTextInputValidationBehavior();
        nameValidationBehavior.SetBinding(MaterialTextInputValidationBehavior.ValidationHelperProperty, "DocumentNameRule");

        var documentNameEntry = new MaterialEntry { VerticalOptions = LayoutOptions.Center };
        documentNameEntry.SetBinding(Entry.PlaceholderProperty, Translate("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentNamePlaceholder"));
        // Entry.Text binds two-way by default, so edits flow back to "DocumentName".
        documentNameEntry.SetBinding(Entry.TextProperty, "DocumentName");
        documentNameEntry.Behaviors.Add(nameValidationBehavior);
        Grid.SetRow(documentNameEntry, 2);
        return documentNameEntry;
    }

    private ContentView CreateTableDocumentDetails()
    {
        // The info section is not added to the TableView directly. It is handed to the behavior
        // below as a header section, next to the action section the behavior builds from
        // "DocumentActions".
        var infoSection = new TableSection { TextColor = FindResource<Color>("MDOnSurfaceColor") };
        infoSection.SetBinding(TableSectionBase.TitleProperty, Translate("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentInfoSectionTitle"));
        infoSection.Add(new ViewCell { View = CreateInfoRow("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentNameTitle", "DocumentNameWithExtension") });
        infoSection.Add(new ViewCell { View = CreateInfoRow("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentSizeTitle", "FileSize") });

        var actionTemplateSelector = new TypedDataTemplateSelector();
        // Each action item is matched to a template by its view model type. TableView rows must be
        // cells, so the user-interaction view is wrapped in a ViewCell, while the user-enabled
        // template is used as it is.
        actionTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(UserEnabledDocumentActionViewModel), CreateUserEnabledActionItemTemplate()));
        actionTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(UserInteractionDocumentActionViewModel), new DataTemplate(() => new ViewCell { View = (Xamarin.Forms.View)LoadUserInteractionDocumentActionView() })));

        var actionsBehavior = new TableViewItemsSourceBehavior
        {
            SectionTextColor = FindResource<Color>("MDOnSurfaceColor")
        };
        actionsBehavior.SetBinding(TableViewItemsSourceBehavior.SectionTitleProperty, Translate("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentActionsSectionTitle"));
        actionsBehavior.SetBinding(TableViewItemsSourceBehavior.ItemsSourceProperty, "DocumentActions");
        actionsBehavior.HeaderTableSections.Add(infoSection);
        actionsBehavior.SetValue(TableViewItemsSourceBehavior.ItemTemplateProperty, actionTemplateSelector);

        var tableView = new TableView
        {
            BackgroundColor = Color.Transparent,
            RowHeight = FindResource<int>("TableViewRowHeight"),
            HasUnevenRows = true
        };
        // The TableView's sections come only from this behavior. Removing it leaves the table
        // empty.
        tableView.Behaviors.Add(actionsBehavior);

        var container = new ContentView { Content = tableView };
        Grid.SetRow(container, 3);
        CompressedLayout.SetIsHeadless(container, true);
        return container;
    }

    private ContentView CreateStackDocumentDetails()
    {
        var infoHeaderLabel = new Label { Style = FindResource<Style>("ListViewHeaderLabelStyle") };
        infoHeaderLabel.SetBinding(Label.TextProperty, Translate("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentInfoSectionTitle"));

        var actionsHeaderLabel = new Label { Style = FindResource<Style>("ListViewHeaderLabelStyle") };
        actionsHeaderLabel.SetBinding(Label.TextProperty, Translate("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentActionsSectionTitle"));

        var actionTemplateSelector = new TypedDataTemplateSelector();
        // BindableLayout needs plain views, not cells. This template builds the shared cell
        // template and unwraps its View, and the cast throws if that template ever stops producing
        // a ViewCell. CreateUserEnabledActionItemTemplate runs again for every item created.
        actionTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(UserEnabledDocumentActionViewModel), new DataTemplate(() => ((ViewCell)CreateUserEnabledActionItemTemplate().CreateContent()).View)));
        // The method group is used as the template's content factory, so each item gets a fresh
        // view.
        actionTemplateSelector.TypedDataTemplates.Add(new DictionaryEntry(typeof(UserInteractionDocumentActionViewModel), new DataTemplate(LoadUserInteractionDocumentActionView)));

        var actionsLayout = new StackLayout();
        actionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "DocumentActions");
        BindableLayout.SetItemTemplateSelector(actionsLayout, actionTemplateSelector);

        var detailsLayout = new StackLayout();
        detailsLayout.Children.Add(infoHeaderLabel);
        // Here the name title is limited to one line. The iOS table rows keep the default,
        // unlimited number of lines.
        detailsLayout.Children.Add(CreateInfoRow("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentNameTitle", "DocumentNameWithExtension", 1));
        detailsLayout.Children.Add(CreateInfoRow("LinkFieldAddDocumentLinkDocumentPreviewListViewDocumentSizeTitle", "FileSize"));
        detailsLayout.Children.Add(actionsHeaderLabel);
        detailsLayout.Children.Add(actionsLayout);

        var scrollView = new ScrollView
        {
            Margin = FindResource<Thickness>("SmallMarginTopBottom"),
            Content = detailsLayout
        };

        // Wrapping in a headless ContentView gives Grid.SetRow something to attach to without
        // adding a native view.
        var container = new ContentView { Content = scrollView };
        Grid.SetRow(container, 3);
        CompressedLayout.SetIsHeadless(container, true);
        return container;
    }

    /// <summary>
    /// Builds a horizontal title/value pair. The title is translated from titleKey and the value is
    /// bound to valuePath on the inherited BindingContext.
    /// </summary>
    private StackLayout CreateInfoRow(string titleKey, string valuePath, int titleMaxLines = -1)
    {
        var titleLabel = new Label
        {
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.Center
        };
        titleLabel.SetBinding(Label.TextProperty, Translate(titleKey));
        // Only positive values set MaxLines. The default of -1, or 0, leaves the label's own
        // default; for example, 1 truncates the title to a single line.
        if (titleMaxLines > 0)
        {
            titleLabel.MaxLines = titleMaxLines;
        }

        // The title uses StartAndExpand and takes the spare width, which pushes this end-aligned
        // value label to the right edge.
        var valueLabel = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            HorizontalTextAlignment = TextAlignment.End,
            VerticalOptions = LayoutOptions.Center
        };
        // The binding is one-way, since these labels only display model values.
        valueLabel.SetBinding(Label.TextProperty, new Binding(valuePath, BindingMode.OneWay));

        var row = new StackLayout
        {
            Margin = FindResource<Thickness>("MediumMarginAll"),
            Orientation = StackOrientation.Horizontal
        };
        row.Children.Add(titleLabel);
        row.Children.Add(valueLabel);
        return row;
    }

    /// <summary>
    /// Resources on this page take precedence over application resources. If neither has the key,
    /// the application dictionary indexer throws. A value of the wrong type makes the cast throw;
    /// an OnIdiom page value gives its value for this idiom.
    /// </summary>
    private T FindResource<T>(string key) =>
        Resources != null && Resources.TryGetValue(key, out var value)
            ? value is OnIdiom<T> idiom ? idiom : (T)value
            : (T)Application.Current.Resources.Get(key);
}
