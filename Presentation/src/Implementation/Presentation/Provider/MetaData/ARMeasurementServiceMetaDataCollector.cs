/*
 * Reports the AR measurement service's availability and supported detection features as two
 * attributes of one "ARMeasurementService" metadata entry. Convert maps each feature to a name and
 * the names are joined with commas, so Vision and Depth give "Vision,Depth". Nothing is awaited,
 * and the result is wrapped in a completed task.
 */
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.AR;
using Common.Extension;
using Presentation.Contract.Provider;
using System.Collections.Generic;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class ARMeasurementServiceMetaDataCollector : IMetaDataCollector
    {
        private readonly IARMeasurementService _measurementService;

        public ARMeasurementServiceMetaDataCollector(IARMeasurementService measurementService)
        {
            measurementService.AssertNotNull(nameof(measurementService));
            _measurementService = measurementService;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            return Task.FromResult(new MetaData("ARMeasurementService", new Dictionary<string, string>
            {
                {"IsAvailable", _measurementService.IsAvailable.ToString() },
                {"SupportedFeatures", string.Join(",", _measurementService.SupportedFeatures.Select(Convert)) },
            }));
        }

        /// <summary>
        /// Any feature other than Vision or Depth maps to an empty string, which still takes a slot
        /// in the joined list: Vision followed by such a feature gives "Vision,".
        /// </summary>
        private static string Convert(ARDetectionFeature feature)
        {
            switch (feature)
            {
                case ARDetectionFeature.Vision:
                    return "Vision";

                case ARDetectionFeature.Depth:
                    return "Depth";

                default:
                    return string.Empty;
            }
        }
    }
}
