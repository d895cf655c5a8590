using ApplicationService.Contract.Media;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Contract.AR
{
    /// <summary>
    /// An AR measurement service interface.
    /// </summary>
    public interface IARMeasurementService
    {
        /// <summary>
        /// Gets a value whether the service is available on the current device.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets a value specifying the supported detection features.
        /// </summary>
        IEnumerable<ARDetectionFeature> SupportedFeatures { get; }

        /// <summary>
        /// Starts an AR measurement.
        /// </summary>
        /// <returns>The measurement result.</returns>
        Task<IMeasurementResult> MeasureAsync(MeasurmentConfiguration configuration);
    }
}
