using ApplicationService.Contract.Media;

namespace Presentation.Contract.Service.Media
{
    /// <summary>
    /// This interface is used for operation results that needs to provide <see cref="IPhotoCameraResult" /> and <see cref="ILocation" /> object.
    /// </summary>
    public interface IImageWithGeolocation : IResultWithGeolocation
    {
        /// <summary>
        /// Gets the captured <see cref="IPhotoCameraResult" />.
        /// </summary>
        IPhotoCameraResult PhotoCameraResult { get; }
    }
}
