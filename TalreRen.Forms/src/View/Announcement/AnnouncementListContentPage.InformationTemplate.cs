/*
 * Builds the data template for the announcement list header: a grid filled with the secondary
 * theme color that holds one image showing the "Info" font icon. Colors, scale and icon size are
 * read by key when the template is instantiated, looking first in the page's resources and then in
 * the application's.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Presentation.ViewModel;
using Presentation.ViewModel.Announcement;
using ReactiveUI;
using TalreRen.Forms.Resource;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Device;
using static System.Reactive.Disposables.Disposable;

namespace TalreRen.Forms.View.Announcement
{
    public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
    {
        private DataTemplate CreateHeaderImageTemplate()
        {
            // The factory runs on each instantiation, so every header gets its own grid, image and
            // icon source.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindStaticResource("MDSecondaryColor"),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var image = new Image
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Scale = (double)FindStaticResource("HeaderImageScale")
                };

                var iconSource = new FontImageSource();
                // ProvideValue is called directly, with no service provider, and its result is set
                // through the attached icon property.
                iconSource.SetValue(Apply.FontIconProperty, new FontIconRegistryExtension { IconName = "Info" }.ProvideValue(null));
                iconSource.Color = (Color)FindStaticResource("MDOnSecondaryColor");
                iconSource.Size = (double)FindStaticResource("HeaderImageFontIconImageSourceSize");

                image.Source = iconSource;
                grid.Children.Add(image);
                return grid;
            });
        }

        /// <summary>
        /// Page resources win over application ones for the same key; callers cast the result, so
        /// each key must resolve to a value of that type.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Xamarin.Forms.Application.Current?.Resources.Get(key);
        }
    }
}
