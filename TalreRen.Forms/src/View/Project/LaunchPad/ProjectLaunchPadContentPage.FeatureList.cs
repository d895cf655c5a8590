/*
 * Builds the page's feature list in code: the group template's vertical stack takes its context
 * from the templated parent and lists that group's feature items. Each item becomes an expander
 * whose header and content come from further templates. The group's stack is passed down into each
 * item's header template. FindStaticResource looks up a resource on the page first, then on the
 * application.
 */
using TalreRen.Forms.View.Base;
using Presentation.ViewModel.Project.LaunchPad;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Presentation.ViewModel.Project.LaunchPad.Feature;
using Splat;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalreRen.Toolkit.XF.Converters;
using Xamarin.CommunityToolkit.UI.Views;

namespace TalreRen.Forms.View.Project.LaunchPad
{
    public partial class ProjectLaunchPadContentPage : BaseContentPage<ProjectLaunchPadViewModel>
    {
        //Template for a feature group: lists the group's feature items.
        private DataTemplate CreateFeatureGroupTemplate()
        {
            return new DataTemplate(() =>
            {
                var featureListContextHolder = new StackLayout
                {
                    StyleId = "FeatureListContextHolder",
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0d
                };

                // Sets the holder's context to its templated parent's BindingContext, which is the
                // feature group item (a control template's content inherits none).
                featureListContextHolder.SetBinding(BindingContextProperty, new Binding("BindingContext", source: RelativeBindingSource.TemplatedParent));
                featureListContextHolder.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(FeatureGroupViewModel.FeatureItems)));
                // The same holder instance is handed to every item template so each item's header
                // template gets a reference to the group's stack.
                BindableLayout.SetItemTemplate(featureListContextHolder, CreateFeatureItemTemplate(featureListContextHolder));

                return featureListContextHolder;
            });
        }

        //Template for a single feature item: an expander with a header and detail content.
        private DataTemplate CreateFeatureItemTemplate(StackLayout featureListContextHolder)
        {
            return new DataTemplate(() =>
            {
                var featureListItemExpander = new Expander
                {
                    StyleId = "FeatureListItemExpander"
                };

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                // Binds the header's items source to the feature item itself via
                // ObjectToEnumerableConverter, so BindableLayout can lay the item out through the
                // item template below.
                header.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(".", converter: new ObjectToEnumerableConverter()));
                // The unboxing cast throws if the resource is absent (null) or not a double.
                header.HeightRequest = (double)FindStaticResource("ListFeatureItemHeight");
                BindableLayout.SetItemTemplate(header, CreateFeatureListItemTemplate(featureListItemExpander, featureListContextHolder));

                featureListItemExpander.Header = header;
                featureListItemExpander.ContentTemplate = CreateFeatureSubItemsTemplate();

                return featureListItemExpander;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page resources win over application resources when both define the key.
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // A failed lookup above leaves value null; if Application.Current is null or lacks the
            // key, null is returned.
            Application.Current?.Resources.TryGetValue(key, out value);
            return value;
        }
    }
}
