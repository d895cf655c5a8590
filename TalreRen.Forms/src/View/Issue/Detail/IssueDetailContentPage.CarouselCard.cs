/*
 * Builds in code the view for one item of a data template: a styled card holding a two-row grid.
 * The top row shows a faint drag-handle icon, visible only while the page's view model allows the
 * plan viewer. The bottom row renders the item itself as its control template. Sizes, paddings and
 * styles come from resources, looked up first on the page and then on the application.
 */
using Presentation.ViewModel.Issue.Detail;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Issue.Detail;

public partial class IssueDetailContentPage : BaseWithBannerContentPage<IssueDetailViewModel>
{
    private object LoadDataTemplate()
    {
        // Page resources win over application ones; the cast throws if the stored value has a
        // different type.
        T StaticResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }

            return (T)Application.Current.Resources.Get(key);
        }

        var iconSource = new FontImageSource();
        // A dynamic resource lets the icon colour follow theme changes at runtime.
        iconSource.SetDynamicResource(FontImageSource.ColorProperty, "MDOnSurfaceColor");
        iconSource.SetValue(
            Apply.FontIconProperty,
            ((IMarkupExtension)new FontIconRegistryExtension { IconName = "ResizingDragHandle" }).ProvideValue(null));

        //overlap
        var overlap = new ContentView
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Content = new Xamarin.Forms.Image
            {
                HeightRequest = StaticResource<double>("BodyContentEmbeddedPlanViewerOverlapHeight"),
                HorizontalOptions = LayoutOptions.Center,
                Scale = 0.8,
                Opacity = 0.1,
                Source = iconSource
            }
        };
        Grid.SetRow(overlap, 0);
        // The binding source is the page, not the item, so visibility tracks the page's view model
        // for every card.
        overlap.SetBinding(VisualElement.IsVisibleProperty, new Binding("ViewModel.CanShowPlanViewer", source: this));

        var content = new ContentView
        {
            Padding = new Thickness(
                left: StaticResource<double>("SmallPadding"),
                top: 0,
                right: StaticResource<double>("SmallPadding"),
                bottom: StaticResource<double>("SmallPadding"))
        };
        Grid.SetRow(content, 1);
        // The path "." binds the item itself, so each item is expected to supply the control
        // template.
        content.SetBinding(TemplatedView.ControlTemplateProperty, new Binding("."));

        // The Auto height of row 0 lets it shrink when the hidden overlap takes no space; the star
        // row takes the rest.
        var grid = new Grid
        {
            RowSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition {Height = new GridLength(0, GridUnitType.Auto)},
                new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
            },
            Children =
            {
                overlap,
                content
            }
        };

        // Start alignment keeps the card only as tall as its content.
        return new ContentView
        {
            Content = new MaterialFrame
            {
                VerticalOptions = LayoutOptions.Start,
                Style = StaticResource<Style>("CardViewMaterialFrameStyle"),
                Margin = StaticResource<Thickness>("SmallMarginAll"),
                Padding = new Thickness(0),
                Content = grid
            }
        };
    }
}
