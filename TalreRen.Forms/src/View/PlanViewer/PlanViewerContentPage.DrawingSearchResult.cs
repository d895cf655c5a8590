/*
 * Builds the row template for drawing search results on the plan viewer page. Each generated cell
 * is a three-column grid holding a thumbnail, a title and an item-count badge, all bound to the
 * row's item.
 */
using System.Reactive.Disposables;
using Presentation.UI.Generic;
using Presentation.UI.Generic.Contract;
using Presentation.ViewModel.PlanViewer;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Forms.Behaviors;
using TalreRen.Forms.Manager;
using TalreRen.Forms.View.PlanViewer.Toolbar;
using TalreRen.Toolkit.XF.Controls.Menu;
using TalreRen.Forms.Controls.Menu;
using Xamarin.Forms;
using TalreRen.Toolkit.XF.Extensions;

namespace TalreRen.Forms.View.PlanViewer
{
    /// <summary>
    /// Inherits from BaseContentPage and handles the creation of View for PlanViewerContentPage.
    /// The View has namespace TalreRen.Forms.View
    /// </summary>
    public partial class PlanViewerContentPage : BaseContentPage<PlanViewerViewModel>,
        INavigationPageLocalNavigationComponentManagerDelegate
    {
        /// <summary>
        /// Builds the cell shown for a drawing search result: thumbnail, title and item count badge.
        /// </summary>
        private DataTemplate CreateDrawingSearchResultItemTemplate()
        {
            // The factory runs once per realized cell, so every row gets its own grid and controls
            // rather than sharing instances.
            return new DataTemplate(() =>
            {
                // The outer columns size to their content and the middle one takes the remaining
                // width, so long titles squeeze between a fixed thumbnail and badge.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                // FFImageLoading's DownsampleToViewSize decodes the thumbnail at its displayed
                // size rather than its full resolution; the style reaches the inner image through
                // ImageStyleProperty.
                var thumbnailImageStyle = new Style(typeof(TalreRen.Toolkit.XF.Controls.Image));
                thumbnailImageStyle.Setters.Add(new Setter
                {
                    Property = FFImageLoading.Forms.CachedImage.DownsampleToViewSizeProperty,
                    Value = true
                });

                var thumbnailImage = new TalreRen.Toolkit.XF.Controls.ThumbnailImage
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(thumbnailImage, 0);
                // Dynamic resources let the thumbnail size follow the app's resource dictionary
                // and update if those keys change.
                thumbnailImage.SetDynamicResource(VisualElement.WidthRequestProperty, "SearchResultThumbnailImageWidth");
                thumbnailImage.SetDynamicResource(VisualElement.HeightRequestProperty, "SearchResultThumbnailImageHeight");
                // The path resolves against the row item, and the converter turns its stream
                // provider into an image source.
                thumbnailImage.SetBinding(
                    TalreRen.Toolkit.XF.Controls.ThumbnailImage.ImageSourceProperty,
                    new Binding("Resource.AsyncResourceLoader",
                        converter: new TalreRen.Toolkit.XF.Converters.StreamProviderToImageSourceConverter()));
                thumbnailImage.SetValue(TalreRen.Toolkit.XF.Controls.ThumbnailImage.ImageStyleProperty, thumbnailImageStyle);
                grid.Children.Add(thumbnailImage);

                var titleLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(titleLabel, 1);
                titleLabel.SetBinding(Label.TextProperty, "Title");
                grid.Children.Add(titleLabel);

                var itemCountBadge = new TalreRen.Toolkit.XF.Controls.BadgeView
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(itemCountBadge, 2);
                itemCountBadge.SetBinding(Xamarin.CommunityToolkit.UI.Views.BadgeView.TextProperty, "ItemCount");
                // AutoHide lets the badge hide itself when the count shows zero.
                itemCountBadge.SetValue(Xamarin.CommunityToolkit.UI.Views.BadgeView.AutoHideProperty, true);
                grid.Children.Add(itemCountBadge);

                // List templates need a Cell, so the grid is wrapped in a ViewCell.
                return new ViewCell { View = grid };
            });
        }
    }
}
