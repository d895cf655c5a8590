/*
 * Builds the templates that show a feature item's sub-items on the launch pad page. The outer
 * template is a gap-free vertical stack filled from the bound item's SubItems. The inner template
 * renders each sub-item as a feature view bound to it, wired to its FeatureCommand and sized from
 * a height resource.
 */
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad
{
    public partial class ProjectLaunchPadContentPage : BaseContentPage<ProjectLaunchPadViewModel>
    {
        private const string ListFeatureItemHeightKey = "ListFeatureItemHeight";

        private DataTemplate CreateFeatureSubItemsTemplate()
        {
            return new DataTemplate(() =>
            {
                var subItemsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0d
                };
                subItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(BaseFeatureItemViewModel.SubItems));
                // A new inner template is created each time the outer template builds a layout.
                BindableLayout.SetItemTemplate(subItemsLayout, CreateFeatureSubItemTemplate());
                return subItemsLayout;
            });
        }

        private DataTemplate CreateFeatureSubItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var subItemView = new FeatureCollectionItemContentView();
                // The "." path passes the whole sub-item, its BindingContext, as the view model.
                subItemView.SetBinding(BaseContentView<BaseFeatureItemViewModel>.ViewModelProperty, ".");
                // The value is unboxed with a direct cast, so the resource must hold a double.
                subItemView.HeightRequest = (double)GetResource(ListFeatureItemHeightKey);
                subItemView.SetValue(FeatureCollectionItemContentView.IsSubItemProperty, true);
                subItemView.SetBinding(FeatureCollectionItemContentView.OnClickCommandProperty, nameof(BaseFeatureItemViewModel.FeatureCommand));
                return subItemView;
            });
        }

        private object GetResource(string key)
        {
            // Page resources take precedence over application ones, and pages without a resource
            // dictionary fall through to the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources.Get(key);
        }
    }
}
