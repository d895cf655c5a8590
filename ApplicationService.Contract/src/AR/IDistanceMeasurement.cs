using System.Collections.Generic;

namespace ApplicationService.Contract.AR
{
    /// <summary>
    /// Provides a distance measurement result.
    /// </summary>
    public interface IDistanceMeasurement
    {
        /// <summary>
        /// Gets the distance between the two points.
        /// </summary>
        double Distance { get; }

        /// <summary>
        /// Gets the measurement unit.
        /// </summary>
        DistanceUnit Unit { get; }
    }
    
    /// <summary>
    /// Provides the AR measurement result.
    /// </summary>
    public interface IMeasurementResult
    {
        /// <summary>
        /// Gets the AR camera capture.
        /// </summary>
        Media.IMediaResult ARSceneCapture { get; }

        /// <summary>
        /// Gets the list of measurements.
        /// </summary>
        IEnumerable<IDistanceMeasurement> Measurements { get; }
    }
}
