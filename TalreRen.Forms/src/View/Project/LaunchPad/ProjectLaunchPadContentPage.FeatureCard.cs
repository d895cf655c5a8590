/*
 * Builds in code the item template for the launch pad's feature collection. Each item is a card
 * whose frame runs the item's FeatureCommand on touch, with the icon and title in an auto-sized
 * top row and the count in the remaining space below. Styles and sizes come from
 * GetFeatureItemResource, which throws KeyNotFoundException when neither the page nor the
 * application defines a key.
 */
namespace TalreRen.Forms.View.Project.LaunchPad
{
    using Base;
    using Converters;
    using Presentation.ViewModel.Project.LaunchPad;
    using Presentation.ViewModel.Project.LaunchPad.Feature;
    using System.Collections.Generic;
    using Toolkit.XF.Controls;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ProjectLaunchPadContentPage : BaseContentPage<ProjectLaunchPadViewModel>
    {
        private object LoadFeatureItemTemplate ()
        {
            var featureItemView = new BaseContentView<BaseFeatureItemViewModel> ();
            // A grow factor of 1 lets each card stretch to share the free space of a FlexLayout
            // parent.
            FlexLayout.SetGrow (featureItemView, 1f);

            var materialFrame = new MaterialFrame ();
            materialFrame.Style = (Style)GetFeatureItemResource ("CollectionItemCardViewMaterialFrameStyle");
            materialFrame.Margin = new Thickness (4.0, 0.0);
            materialFrame.CornerRadius = 6f;
            // The resource must hold a boxed double, or this unboxing cast throws.
            materialFrame.HeightRequest = (double)GetFeatureItemResource ("GridFeatureItemHeight");
            materialFrame.SetBinding (TouchEffect.CommandProperty, nameof (BaseFeatureItemViewModel.FeatureCommand));

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var labelWithIcon = new LabelWithIcon ();
            Grid.SetRow (labelWithIcon, 0);
            // The converter is a markup extension, so its IValueConverter is taken from
            // ProvideValue directly, with no service provider.
            var iconConverter = ((IMarkupExtension<IValueConverter>)new IFontBasedIconToFontIconConverter ()).ProvideValue (null);
            labelWithIcon.SetBinding (LabelWithIcon.IconProperty, new Binding (nameof (BaseFeatureItemViewModel.Icon), converter: iconConverter));
            labelWithIcon.SetBinding (LabelWithIcon.TextProperty, nameof (BaseFeatureItemViewModel.Title));
            // Limiting the title to one line keeps the Auto-height first row from growing.
            labelWithIcon.SetValue (LabelWithIcon.MaxLinesProperty, 1);
            grid.Children.Add (labelWithIcon);

            var countLabel = new Label ();
            Grid.SetRow (countLabel, 1);
            countLabel.Style = (Style)GetFeatureItemResource ("TitleLabelStyle");
            // Unlike the Style fetched once above, a dynamic resource follows later changes to
            // MDOnSurfaceColor.
            countLabel.SetDynamicResource (Label.TextColorProperty, "MDOnSurfaceColor");
            countLabel.SetBinding (Label.TextProperty, nameof (BaseFeatureItemViewModel.Count));
            countLabel.VerticalOptions = LayoutOptions.Center;
            countLabel.HorizontalOptions = LayoutOptions.End;
            grid.Children.Add (countLabel);

            materialFrame.Content = grid;
            featureItemView.Content = materialFrame;
            return featureItemView;
        }

        private object GetFeatureItemResource (string key)
        {
            // Page resources are searched first, so a page-level key overrides an
            // application-level one with the same name.
            if (Resources != null && Resources.TryGetValue (key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
            {
                return value;
            }

            throw new KeyNotFoundException ($"StaticResource not found for key {key}");
        }
    }
}
