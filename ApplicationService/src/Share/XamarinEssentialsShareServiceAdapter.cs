/*
 * Adapts the app's share contract to Xamarin.Essentials. Each method builds a share request from
 * its title plus either text or a file path, then hands it to Share.RequestAsync. It returns that
 * task so callers can await the share.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Share;
using Xamarin.Essentials;

namespace ApplicationService.Share
{
    public class XamarinEssentialsShareServiceAdapter : IShareService
    {
        public Task ShareTextAsync(string title, string text)
        {
            Xamarin.Essentials.ShareTextRequest xamarinEssentialsShareTextRequest = new Xamarin.Essentials.ShareTextRequest();
            xamarinEssentialsShareTextRequest.Title = title;
            xamarinEssentialsShareTextRequest.Text = text;
            
            return Xamarin.Essentials.Share.RequestAsync(xamarinEssentialsShareTextRequest);
        }

        public Task ShareFileAsync(string title, string filePath)
        {
            ShareFileRequest xamarinEssentialsShareFileRequest = new ShareFileRequest();
            xamarinEssentialsShareFileRequest.Title = title;
            // The path is passed to ShareFile as given; nothing here checks that the file exists.
            xamarinEssentialsShareFileRequest.File = new Xamarin.Essentials.ShareFile(filePath);
            
            return Xamarin.Essentials.Share.RequestAsync(xamarinEssentialsShareFileRequest);
        }
    }
}
