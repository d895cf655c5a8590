/*
 * Builds a data template for the announcement list page that shows a warning banner. Each banner
 * is a grid with the warning background colour, holding one image that draws the warning font
 * icon. Colours and sizes come from resource keys, looked up first in the page's own resources and
 * then in the application's resources.
 */
using Autofac;
using Common.Reactive.Contract;
using Presentation.ViewModel.Announcement;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Announcement
{
    /// <summary>
    ///     Represent announcement list content page
    /// </summary>
    public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
    {
        /// <summary>
        ///     Create template showing a warning icon on the warning banner background
        /// </summary>
        private DataTemplate CreateWarningBannerTemplate()
        {
            // The factory runs for every view the template creates, so each banner gets its own
            // grid, image and icon source.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = GetResource<Color>("BannerWarningBackgroundColor"),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var image = new Xamarin.Forms.Image
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Scale = GetResource<double>("HeaderImageScale")
                };

                var iconSource = new FontImageSource();
                // The icon is chosen through the Apply.FontIconProperty attached property, using
                // the value the registry extension gives for the name Warning, with no service
                // provider passed.
                iconSource.SetValue(Apply.FontIconProperty,
                    ((IMarkupExtension)new FontIconRegistryExtension { IconName = "Warning" }).ProvideValue(null));
                iconSource.Color = GetResource<Color>("BannerInfoForegroundColor");
                iconSource.Size = GetResource<double>("HeaderImageFontIconImageSourceSize");

                image.Source = iconSource;
                grid.Children.Add(image);
                return grid;
            });
        }

        /// <summary>
        ///     Look up a resource on the page, falling back to the application resources
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // The explicit cast throws if the stored value is not of type T.
                return (T)value;
            }

            // Reached when the page has no resource dictionary or its dictionary lacks the key.
            return (T)Application.Current.Resources.Get(key);
        }
    }
}
