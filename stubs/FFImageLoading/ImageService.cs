// Stands in for FFImageLoading's ImageService. Images load through Xamarin.Forms here, which keeps
// no cache of this service's, so there is nothing to invalidate.
namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public void InvalidateMemoryCache()
        {
        }
    }
}
