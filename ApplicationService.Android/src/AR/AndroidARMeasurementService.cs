/*
 * Reports augmented-reality measurement as unavailable on Android. It advertises no supported
 * features, and any call to MeasureAsync throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.AR;

namespace ApplicationService.Android.AR;

public class AndroidARMeasurementService : IARMeasurementService
{
  public bool IsAvailable => false;

  public IEnumerable<ARDetectionFeature> SupportedFeatures => Enumerable.Empty<ARDetectionFeature>();

  public Task<IMeasurementResult> MeasureAsync(MeasurmentConfiguration configuration)
  {
    throw new NotSupportedException();
  }
}
