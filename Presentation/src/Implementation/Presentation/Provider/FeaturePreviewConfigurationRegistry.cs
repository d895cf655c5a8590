/*
 * Groups the JSON shapes that feature preview override values deserialize into. Each struct maps
 * one lowercase JSON key to one property through Newtonsoft.Json's JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace Presentation.Implementation.Presentation.Provider
{
    internal static class FeaturePreviewConfigurationRegistry
    {
        //
        // Declare every configurations that holds feature preview override values here.

        public struct SynchronizationDataPullOverrideMaxChunkSizeConfiguration
        {
            /// <summary>
            /// Nullable, so an absent or null "maxChunkSize" key leaves the value null instead of
            /// turning it into zero.
            /// </summary>
            [JsonProperty("maxChunkSize")]
            public int? MaxChunkSize { get; set; }
        }

        public struct GeolocationCaptureOverrideStrategyConfiguration
        {
            [JsonProperty("strategy")]
            public string Strategy { get; set; }
        }

        public struct GeolocationCaptureOverrideAccuracyConfiguration
        {
            [JsonProperty("accuracy")]
            public string Accuracy { get; set; }
        }

        public struct ImageEditorServiceSelectionConfiguration
        {
            [JsonProperty("serviceName")]
            public string ServiceName { get; set; }
        }
    }
}
