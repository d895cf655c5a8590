/*
 * Builds the view for one feature group: a header showing the group's icon and title, then a
 * content area whose control template follows the group's display type. A Grid display type
 * selects the template from CreateFeatureItemsLayout, and any other value selects the content of
 * CreateFeatureGroupTemplate.
 */
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using TalreRen.Forms.Converters;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Project.LaunchPad {
    public partial class ProjectLaunchPadContentPage : BaseContentPage<ProjectLaunchPadViewModel> {
        /// <summary>
        /// The binding paths are FeatureGroupViewModel property names, so the returned view expects
        /// that type as its binding context.
        /// </summary>
        private object CreateFeatureGroupView() {
            var featureGroupLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            var featureGroupLabel = new LabelWithIcon {
                Style = FindStaticStyle("FeatureGroupLabelWithIconStyle")
            };
            featureGroupLabel.SetBinding(LabelWithIcon.IconProperty, new Binding(nameof(FeatureGroupViewModel.Icon), converter: new IFontBasedIconToFontIconConverter()));
            featureGroupLabel.SetBinding(LabelWithIcon.TextProperty, new Binding(nameof(FeatureGroupViewModel.Title)));
            featureGroupLayout.Children.Add(featureGroupLabel);

            // EqualConverter compares the bound display type with the Grid parameter, and its bool
            // picks a template; for example, Grid gives true and the items layout.
            var displayTypeConverter = new MultiConverter {
                new EqualConverter(),
                new BoolToObjectConverter {
                    TrueObject = new ControlTemplate(CreateFeatureItemsLayout),
                    FalseObject = new ControlTemplate(() => CreateFeatureGroupTemplate().CreateContent())
                }
            };

            var featureGroupContent = new ContentView();
            featureGroupContent.SetBinding(
                TemplatedView.ControlTemplateProperty,
                new Binding(
                    nameof(FeatureGroupViewModel.FeatureGroupDisplayType),
                    converter: displayTypeConverter,
                    converterParameter: FeatureGroupDisplayType.Grid));
            featureGroupLayout.Children.Add(featureGroupContent);

            return featureGroupLayout;
        }

        private Style FindStaticStyle(string key) {
            // A match here that is not a Style returns null without falling back to application
            // resources.
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value as Style;
            }
            // Returns null when there is no current Application or no entry for the key.
            return Application.Current?.Resources.TryGetValue(key, out value) == true ? value as Style : null;
        }
    }
}
