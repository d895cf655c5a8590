/*
 * Builds the template for one legend group: a horizontal row with an image bound to the group's
 * key and a vertical list of the group's entries. Sizes, spacing and padding come from
 * GetResource.
 */
using FFImageLoading.Forms;
using ReactiveUI;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Presentation.ViewModel.PlanViewer.Legend;

using ToolkitImage = TalreRen.Toolkit.XF.Controls.Image;

namespace TalreRen.Forms.View.PlanViewer.Legend {
    public partial class PlanViewerLegendContentView : BaseContentView<PlanViewerLegendViewModel> {

        private DataTemplate CreateLegendGroupInfoTemplate() {
            // The factory runs once per rendered group, so each row gets its own controls and
            // converter instance.
            return new DataTemplate(() => {
                var container = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = GetResource<double>("SmallSpacing"),
                    Padding = GetResource<Thickness>("MediumPaddingAll")
                };

                var image = new ToolkitImage {
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = GetResource<double>("PlanViewerLegendImageSize"),
                    HeightRequest = GetResource<double>("PlanViewerLegendImageSize")
                };
                // nameof yields only "Key", so the image source is the Key property of the current
                // binding context, converted to an ImageSource.
                image.SetBinding(
                    CachedImage.SourceProperty,
                    nameof(PlanViewerIssueTemplateLegendGroupViewModel.IssueTemplateLegendGroupInfo.Key),
                    converter: new StreamProviderToImageSourceConverter());
                container.Children.Add(image);

                var itemsLayout = new StackLayout();
                // Binding to "." makes the group object itself the items source, so it must be
                // enumerable.
                itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, ".");
                BindableLayout.SetItemTemplate(itemsLayout, CreateLegendInfoItemTemplate());
                container.Children.Add(itemsLayout);

                return container;
            });
        }

        /// <summary>
        /// Checks the view's own resources first, then falls back to the application's. A missing
        /// key or a value of another type throws.
        /// </summary>
        private T GetResource<T>(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }
    }

}
