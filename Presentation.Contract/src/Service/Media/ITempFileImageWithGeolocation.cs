using ApplicationService.Contract.Media;
using System;

namespace Presentation.Contract.Service.Media
{
    /// <summary>
    /// This interface is used for operation results that needs to provide <see cref="IPhotoCameraResult" /> and <see cref="ILocation" /> object - where the media are saved in the private storage be default.
    /// </summary>
    public interface ITempFileImageWithGeolocation : IResultWithGeolocation, IDisposable
    {
        /// <summary>
        /// Gets the captured <see cref="IPhotoCameraResult" />.
        /// </summary>
        ITempFilePhotoCameraResult PhotoCameraResult { get; }
    }
}
