/*
 * Builds the page's confetti item template: a grid in the secondary colour holding a looping
 * Lottie confetti animation, with a logo card centred on top of it. Grid children share a cell, so
 * the later logo frame is drawn over the animation. Styles, sizes and colours come from
 * FindResource, which looks in the page's resources before the application's.
 */
using System.IO;
using Presentation.ViewModel.Announcement;
using TalreRen.Forms.Resource;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Resources.Animation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ToolkitImage = TalreRen.Toolkit.XF.Controls.Image;

namespace TalreRen.Forms.View.Announcement
{
    public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
    {
        #region Methods

        private DataTemplate CreateConfettiTemplate()
        {
            // The factory runs once per item the template is used for, so each item gets its own
            // grid, animation view and animation stream.
            return new DataTemplate(() =>
            {
                var container = new Grid
                {
                    BackgroundColor = FindResource<Color>("MDSecondaryColor"),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var animationView = new LottieAnimationView();
                // The size is bound to the grid's parent rather than the grid itself, so the
                // animation fills whatever hosts the template once the grid has been placed.
                animationView.SetBinding(HeightRequestProperty, new Binding("Parent.Height", source: container));
                animationView.SetBinding(WidthRequestProperty, new Binding("Parent.Width", source: container));
                // Restart makes the confetti replay from its first frame after each run.
                animationView.SetValue(LottieAnimationView.RepeatModeProperty, RepeatMode.Restart);
                // The markup extension is called directly with no service provider to get the
                // embedded JSON as a stream.
                animationView.LottieAnimationStream = (Stream)((IMarkupExtension)new LottieAnimationEmbeddedResourceExtension { Name = "confetti.json" }).ProvideValue(null);
                container.Children.Add(animationView);

                var logoFrame = new MaterialFrame
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Style = FindResource<Style>("CardViewMaterialFrameStyle"),
                    Padding = FindResource<Thickness>("SmallPaddingAll")
                };

                var logoImage = new ToolkitImage
                {
                    HeightRequest = FindResource<double>("BigImageHeight"),
                    WidthRequest = FindResource<double>("BigImageHeight"),
                    Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Name = "prilenia-logo-icon.svg" }).ProvideValue(null)
                };

                logoFrame.Content = logoImage;
                container.Children.Add(logoFrame);

                return container;
            });
        }

        private T FindResource<T>(string key)
        {
            // Page-level resources take precedence, and the null check covers a page with no
            // resource dictionary of its own.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }

            // Keys not defined on the page fall back to the application-wide dictionary.
            return (T)Application.Current.Resources.Get(key);
        }

        #endregion Methods
    }
}
