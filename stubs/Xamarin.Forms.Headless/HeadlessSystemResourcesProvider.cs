// Stands in for a Xamarin.Forms platform's system resources: the Device.Styles keys, each a plain
// label style.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Headless
{
    public class HeadlessSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (var key in new[]
                     {
                         Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey,
                         Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey
                     })
            {
                resources[key] = new Style(typeof(Label));
            }

            return resources;
        }
    }
}
