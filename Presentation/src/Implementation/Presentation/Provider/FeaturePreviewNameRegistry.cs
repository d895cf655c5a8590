/*
 * Names each feature preview by a fixed key string. Every property is an expression-bodied getter
 * that returns a constant literal, so nothing here holds state or reads configuration.
 */
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider
{
    internal static class FeaturePreviewNameRegistry
    {
        //
        // Declare every feature preview names here.

        public static string SynchronizationResourcePaging => "projectSynchronizationResourcePagingFeaturePreviewEnabled";

        /// <summary>
        /// Each getter returns the same interned literal on every call, so the names can be
        /// compared with ordinary string equality and used as dictionary keys.
        /// </summary>
        public static string SynchronizationDataPullOverrideMaxChunkSize => "projectSynchronizationDataPullOverrideMaxChunkSizeFeaturePreviewEnabled";

        public static string ManagedHttpMessageHandler => "managedHttpMessageHandlerFeaturePreviewEnabled";

        public static string GeolocationCaptureOverrideStrategy => "geolocationCaptureOverrideStrategyFeaturePreviewEnabled";

        public static string GeolocationCaptureOverrideAccuracy => "geolocationCaptureOverrideAccuracyFeaturePreviewEnabled";

        public static string ImageEditorServiceSelection => "imageEditorServiceSelectionFeaturePreviewEnabled";

        public static string ApplicationContextRestorer => "applicationContextRestorerFeaturePreviewEnabled";
    }
}
