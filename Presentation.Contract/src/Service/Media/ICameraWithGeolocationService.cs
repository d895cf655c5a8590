using ApplicationService.Contract.Media;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Media
{
    /// <summary>
    /// This interface declares methods for working with media taken using camera with geolocation.
    /// </summary>
    public interface ICameraWithGeolocationService
    {
        /// <summary>
        /// Displays a photo camera and returns a task that provides a photo camera with geolocation result.
        /// </summary>
        /// <param name="configuration">Photo camera configuration</param>
        /// <returns>A <see cref="Task" /> that provides a <see cref="IImageWithGeolocation" /> result.</returns>
        public Task<IImageWithGeolocation> TakePictureWithGeolocationAsync(PhotoCaptureWithGeolocationConfiguration configuration);
    }
}
