using Presentation.Contract.Provider;
using Presentation.ViewModel.Announcement;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Announcement
{
	public class AnnouncementTypeDataTemplateSelector : DataTemplateSelector
	{
		#region Public

		/// <summary>
		/// These are set from the page; a kind whose template is left unset yields null from the
		/// selector.
		/// </summary>
		public DataTemplate NewFeatureItemTemplate { get; set; }
		public DataTemplate InformationItemTemplate { get; set; }
		public DataTemplate WarningItemTemplate { get; set; }
		public DataTemplate CriticalItemTemplate { get; set; }

		#region Overrides

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// A non-announcement item, a null item or an unlisted type gets an empty view rather
			// than null (a template with nothing to load throws when its content is made).
			return (item as AnnouncementViewModel)?.AnnouncementType switch
			{
				AnnouncementType.NewFeature => NewFeatureItemTemplate,
				AnnouncementType.Information => InformationItemTemplate,
				AnnouncementType.Warning => WarningItemTemplate,
				AnnouncementType.Critical => CriticalItemTemplate,
				_ => new DataTemplate(typeof(ContentView))
			};
		}

		#endregion

		#endregion
	}
}
