using ApplicationService.Contract.AR;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.AR
{
    /// <summary>
    /// This interface declares methods for working with ar measurements with geolocation.
    /// </summary>
    public interface IARMeasurementWithGeolocationService
    {
        /// <summary>
        /// Gets a boolean indicating whether the ar measurements are supported.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets the collection of <see cref="ARDetectionFeature" /> that are supported on the current platform.
        /// </summary>
        IEnumerable<ARDetectionFeature> SupportedFeatures { get; }

        /// <summary>
        /// Display an ar scene and returns a task that provides an add measurements with geolocation result.
        /// </summary>
        /// <returns>A <see cref="Task" /> that provides a <see cref="IMeasurementWithGeolocation" /> result.</returns>
        /// <param name="configuration">Ar measurement configuration including geolocation capture configuration.</param>
        Task<IMeasurementWithGeolocation> MeasureWithGeolocationAsync(MeasurmentConfigurationWithGeolocationConfiguration configuration);
    }
}
