/*
 * Builds the legend group view in code: a two-row grid with a header holding a back button and a
 * title, and a scrollable list of legend items below it. The back button's command and the
 * visibility behavior both bind to PopNavigationStackCommand on _LocalNavigationContentView, while
 * the title and items bind through the inherited binding context. Styles, margins and spacing come
 * from FindLegendResource, which looks in the view's own resources before the application's.
 */
using Presentation.ViewModel.PlanViewer.Legend;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.PlanViewer.Legend
{
    public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel>
    {
        private object CreateLegendGroupView()
        {
            var grid = new Grid();
            // The Auto row fits the header to its content, and the Star row gives the scroll view
            // all the remaining height.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = (Thickness)FindLegendResource("MediumMarginAll")
            };
            Grid.SetRow(header, 0);

            var backButton = new ImageButton
            {
                Style = (Style)FindLegendResource("FontIconImageButtonStyle"),
                Padding = new Thickness(2d),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("PopNavigationStackCommand", source: _LocalNavigationContentView));

            var backButtonVisibility = new CommandExecutabilityToVisibilityBehavior();
            // The behavior binds to the same command as the button, so the button's visibility can
            // follow whether popping is possible.
            backButtonVisibility.SetBinding(CommandExecutabilityToVisibilityBehavior.CommandProperty, new Binding("PopNavigationStackCommand", source: _LocalNavigationContentView));
            backButton.Behaviors.Add(backButtonVisibility);

            var backIcon = new FontImageSource();
            backIcon.SetValue(Apply.StyleProperty, FindLegendResource("NormalImageButtonFontImageSourceStyle"));
            // ProvideValue is called directly with a null service provider to resolve the "Back"
            // icon in code.
            backIcon.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Back" }).ProvideValue(null));
            backButton.Source = backIcon;
            header.Children.Add(backButton);

            var title = new Label
            {
                Style = (Style)FindLegendResource("TitleLabelStyle")
            };
            // The path is relative to the inherited BindingContext, so the title follows RootItem
            // on the group view model.
            title.SetBinding(Label.TextProperty, "RootItem.Title");
            title.HorizontalTextAlignment = TextAlignment.Center;
            title.VerticalOptions = LayoutOptions.FillAndExpand;
            title.HorizontalOptions = LayoutOptions.FillAndExpand;
            header.Children.Add(title);

            grid.Children.Add(header);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            var legendItems = new StackLayout { Orientation = StackOrientation.Vertical };
            legendItems.SetBinding(BindableLayout.ItemsSourceProperty, nameof(PlanViewerProcessTemplateLegendGroupViewModel.LegendItems));
            legendItems.Spacing = (double)FindLegendResource("MediumSpacing");
            // The DataTemplate calls CreateLegendItemView to build each item's view.
            BindableLayout.SetItemTemplate(legendItems, new DataTemplate(CreateLegendItemView));

            scrollView.Content = legendItems;
            grid.Children.Add(scrollView);

            return grid;
        }

        private object FindLegendResource(string key)
        {
            // Local resources are checked first, so a key defined on this view overrides the same
            // key at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The result is returned as object, so a caller's cast to the wrong type throws
            // InvalidCastException.
            return Application.Current.Resources[key];
        }
    }
}
