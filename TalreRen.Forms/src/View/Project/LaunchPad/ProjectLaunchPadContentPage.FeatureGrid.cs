/*
 * Builds a flex layout that creates one templated child view for each entry in FeatureItems on the
 * templated parent's binding context.
 */
using TalreRen.Forms.View.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad
{
    public partial class ProjectLaunchPadContentPage :
        BaseContentPage<Presentation.ViewModel.Project.LaunchPad.ProjectLaunchPadViewModel>
    {
        private FlexLayout CreateFeatureItemsLayout()
        {
            var featureItemsLayout = new FlexLayout
            {
                AlignItems = FlexAlignItems.Center
            };

            // The path starts at BindingContext because the source is the templated parent itself,
            // so the layout only fills when it sits inside a control template.
            featureItemsLayout.SetBinding(
                BindableLayout.ItemsSourceProperty,
                new Binding("BindingContext.FeatureItems", source: RelativeBindingSource.TemplatedParent));

            // The template calls LoadFeatureItemTemplate once for each feature item.
            BindableLayout.SetItemTemplate(featureItemsLayout, new DataTemplate(LoadFeatureItemTemplate));

            return featureItemsLayout;
        }
    }
}
