/*
 * Builds the legend view in code. The view is a two-row grid with a header row and a grouped list
 * below it. The header's back button binds to the PopNavigationStackCommand of the named local
 * navigation view, and its visibility follows whether that command can execute. The title and the
 * list bind to the inherited binding context through RootItem.Title and LegendItems. A tap on a
 * list item runs SelectLegendItemCommand. Group headers and rows come from LoadGroupHeaderTemplate
 * and LoadLegendItemTemplate.
 */
using Presentation.ViewModel.PlanViewer.Legend;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Core;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
    public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel>
    {
        private object LoadLegendTemplate()
        {
            // Both back-button bindings use this named view as their source, so the button drives
            // navigation inside the legend rather than the view model.
            var navigationView = this.FindByName("_LocalNavigationContentView");

            var backIcon = new FontImageSource();
            // The icon's style and glyph are set through attached properties. The glyph is
            // resolved by calling the registry extension's ProvideValue directly with no service
            // provider.
            backIcon.SetValue(Apply.StyleProperty, this.FindResource("NormalImageButtonFontImageSourceStyle"));
            backIcon.SetValue(
                Apply.FontIconProperty,
                ((IMarkupExtension) new FontIconRegistryExtension { IconName = "Back" }).ProvideValue(null));

            var backButton = new ImageButton
            {
                Style = (Style) this.FindResource("FontIconImageButtonStyle"),
                Padding = 2,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.SetBinding(
                ImageButton.CommandProperty,
                new Binding("PopNavigationStackCommand", source: navigationView));

            // Binding the same command here lets the behavior show or hide the button depending on
            // whether popping is currently possible.
            var commandVisibilityBehavior = new CommandExecutabilityToVisibilityBehavior();
            commandVisibilityBehavior.SetBinding(
                CommandExecutabilityToVisibilityBehavior.CommandProperty,
                new Binding("PopNavigationStackCommand", source: navigationView));
            backButton.Behaviors.Add(commandVisibilityBehavior);
            backButton.Source = backIcon;

            var titleLabel = new Label
            {
                Style = (Style) this.FindResource("TitleLabelStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // There is no source, so the path resolves against the binding context inherited from
            // this view.
            titleLabel.SetBinding(Label.TextProperty, "RootItem.Title");

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = (Thickness) this.FindResource("MediumMarginAll"),
                Children =
                {
                    backButton,
                    titleLabel
                }
            };
            // Row 0 uses the Auto row, so the header takes only the height it needs.
            Grid.SetRow(header, 0);

            var legendList = new ListView
            {
                IsGroupingEnabled = true,
                HasUnevenRows = true
            };
            // Row 1 uses the Star row, so the list fills the remaining height.
            Grid.SetRow(legendList, 1);
            legendList.SetBinding(ListView.ItemsSourceProperty, "LegendItems");

            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventName = "ItemTapped"
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SelectLegendItemCommand");
            // The converter passes the tapped item, not the raw event args, to
            // SelectLegendItemCommand.
            itemTappedBehavior.EventArgsConverter = new ItemTappedEventArgsConverter();
            legendList.Behaviors.Add(itemTappedBehavior);

            // Each DataTemplate calls its factory method to build a fresh header or row view per
            // group or item.
            legendList.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            legendList.ItemTemplate = new DataTemplate(LoadLegendItemTemplate);

            return new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                Children =
                {
                    header,
                    legendList
                }
            };
        }
    }
}
