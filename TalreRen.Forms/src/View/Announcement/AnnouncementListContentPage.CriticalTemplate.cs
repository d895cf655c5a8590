/*
 * Builds the view for a critical announcement: a grid in the error background colour holding an
 * image of the alert font icon, with the icon's colour, size and scale read from application
 * resources.
 */
using Presentation.ViewModel.Announcement;
using TalreRen.Forms.View.Base;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Resources.FontIcon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Announcement
{
	public partial class AnnouncementListContentPage : BaseContentPage<AnnouncementListViewModel>
	{
		private object LoadDataTemplate()
		{
			var iconSource = new FontImageSource();
			// The extension is called directly in code rather than from XAML, so no service
			// provider is passed to ProvideValue.
			iconSource.SetValue(Apply.FontIconProperty, ((IMarkupExtension) new FontIconRegistryExtension { IconName = "Alert" }).ProvideValue(null));
			// The casts throw if a resource holds a value of another type.
			iconSource.Color = (Xamarin.Forms.Color) Xamarin.Forms.Application.Current.Resources.Get("MDOnErrorColor");
			iconSource.Size = (double) Xamarin.Forms.Application.Current.Resources.Get("HeaderImageFontIconImageSourceSize");

			// Each call builds a new grid and icon source, so no two items share a view tree.
			return
				new Grid
				{
					BackgroundColor = (Xamarin.Forms.Color) Xamarin.Forms.Application.Current.Resources.Get("MDErrorColor"),
					VerticalOptions = LayoutOptions.FillAndExpand,

					Children =
					{
						new Image
						{
							// The image fills the cell first, and Scale then enlarges or shrinks
							// it from there.
							VerticalOptions = LayoutOptions.FillAndExpand,
							HorizontalOptions = LayoutOptions.FillAndExpand,
							Scale = (double) Xamarin.Forms.Application.Current.Resources.Get("HeaderImageScale"),

							Source = iconSource
						}
					}
				};
		}
	}
}
