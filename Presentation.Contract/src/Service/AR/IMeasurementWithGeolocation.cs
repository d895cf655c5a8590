using ApplicationService.Contract.AR;

namespace Presentation.Contract.Service.AR
{
    /// <summary>
    /// This interface is used for operation results that needs to provide <see cref="IMeasurementResult" /> and <see cref="ILocation" /> object.
    /// </summary>
    public interface IMeasurementWithGeolocation : IResultWithGeolocation
    {
        /// <summary>
        /// Gets the captured measurement result.
        /// </summary>
        IMeasurementResult MeasurementResult { get; }
    }
}
