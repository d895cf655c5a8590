/*
 * Combines an AR measurement with a geolocation capture. The measurement call is handed as a
 * delegate to the capture-with-geolocation service, which returns the measurement paired with a
 * capture result, and the pair is repackaged into one result object. Availability and supported
 * features come straight from the wrapped measurement service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.AR;
using Common.Extension;
using Presentation.Contract.Service;
using Presentation.Contract.Service.AR;
using Presentation.Implementation.Presentation.Service.Geolocation;

namespace Presentation.Implementation.Presentation.Service
{
  public class ARMeasurementWithGeolocationService : IARMeasurementWithGeolocationService
  {
    private readonly ICaptureWithGeolocationService _captureWithGeolocationService;
    private readonly IARMeasurementService _measurementService;

    public ARMeasurementWithGeolocationService(ICaptureWithGeolocationService captureWithGeolocationService, IARMeasurementService measurementService)
    {
      captureWithGeolocationService.AssertNotNull(nameof(captureWithGeolocationService));
      measurementService.AssertNotNull(nameof(measurementService));
      _captureWithGeolocationService = captureWithGeolocationService;
      _measurementService = measurementService;
    }

    public bool IsAvailable => _measurementService.IsAvailable;
    public IEnumerable<ARDetectionFeature> SupportedFeatures => _measurementService.SupportedFeatures;
    
    /// <summary>
    /// The delegate measures with the nested MeasurmentConfiguration, while the whole configuration
    /// object goes to the capture service. When the capture result is null, the status falls back
    /// to GeolocationCaptureStatus.None and Geolocation stays null, so a measurement is still
    /// returned without location data.
    /// </summary>
    public async Task<IMeasurementWithGeolocation> MeasureWithGeolocationAsync(MeasurmentConfigurationWithGeolocationConfiguration configuration)
    {      
      var (measurment, captureResult) =
        await _captureWithGeolocationService.CaptureAsync(ct => _measurementService.MeasureAsync(configuration.MeasurmentConfiguration), configuration);

      return new MeasurementWithGeolocation
      {
        MeasurementResult = measurment,
        
        GeolocationCaptureStatus = captureResult?.GeolocationCaptureStatus ?? GeolocationCaptureStatus.None,
        Geolocation = captureResult?.Geolocation
      };
    }

    /// <summary>
    /// Settable carrier for the combined result. Because it is private, callers only see it through
    /// the two result interfaces.
    /// </summary>
    private class MeasurementWithGeolocation : IMeasurementWithGeolocation, IResultWithGeolocation
    {
      /// <inheritdoc />
      public IMeasurementResult MeasurementResult { get; set; }

      /// <inheritdoc />
      public GeolocationCaptureStatus GeolocationCaptureStatus { get; set; }

      /// <inheritdoc />
      public global::ApplicationService.Contract.Geolocation.ILocation Geolocation { get; set; }
    }
  }
}
