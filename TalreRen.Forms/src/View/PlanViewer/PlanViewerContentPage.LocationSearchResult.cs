/*
 * Builds, in code, the row template for location search results. Each row is a ViewCell holding a
 * three-column grid with a location icon, a title bound to the item's Title and a count badge
 * bound to ItemCount. Styles and sizes come from a local lookup that checks the page's resources
 * before the application's.
 */
using Presentation.ViewModel.PlanViewer;
using TalreRen.Forms.Manager;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Apply = TalreRen.Toolkit.XF.Behaviors.Apply;
using BadgeView = TalreRen.Toolkit.XF.Controls.BadgeView;

namespace TalreRen.Forms.View.PlanViewer
{
    public partial class PlanViewerContentPage : TalreRen.Forms.View.Base.BaseContentPage<PlanViewerViewModel>, INavigationPageLocalNavigationComponentManagerDelegate
    {
        /// <summary>
        /// Returns a new template whose factory lambda builds a fresh set of controls each time it
        /// is invoked, so rows never share views.
        /// </summary>
        private DataTemplate CreateLocationSearchResultItemTemplate()
        {
            // Page resources take precedence over application ones, and a key found in neither
            // yields null.
            object FindStaticResource(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }

            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, Auto")
                };

                var iconSource = new FontImageSource();
                iconSource.SetValue(Apply.FontIconProperty, ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Location" }).ProvideValue(null));
                iconSource.SetValue(Apply.StyleProperty, FindStaticResource("NormalBodyFontImageSourceStyle"));

                var icon = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = (double)FindStaticResource("SearchResultIconImageWidth"),
                    Source = iconSource
                };
                Grid.SetColumn(icon, 0);
                grid.Children.Add(icon);

                var titleLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(titleLabel, 1);
                // The binding path is a property name, so it resolves only when the row's
                // BindingContext has a Title property, such as LocationSearchResultItemViewModel.
                titleLabel.SetBinding(Label.TextProperty, nameof(LocationSearchResultItemViewModel.Title));
                grid.Children.Add(titleLabel);

                var countBadge = new BadgeView
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(countBadge, 2);
                countBadge.SetBinding(Xamarin.CommunityToolkit.UI.Views.BadgeView.TextProperty, nameof(LocationSearchResultItemViewModel.ItemCount));
                countBadge.SetValue(Xamarin.CommunityToolkit.UI.Views.BadgeView.AutoHideProperty, true);
                grid.Children.Add(countBadge);

                return new ViewCell
                {
                    View = grid
                };
            });
        }
    }
}
