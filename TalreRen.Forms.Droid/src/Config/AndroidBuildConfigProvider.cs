/*
 * Loads the app's build settings from a JSON resource embedded in this assembly and exposes them
 * through several provider interfaces: plain string settings, fixed feature flags and named
 * feature previews. The constructor fills the object's own properties in place, so every getter
 * reads whatever that one load produced and nothing is reloaded later. Feature flags are read
 * through a nested settings object, and each getter supplies its own fallback when that object is
 * absent. The preview methods answer from a name-to-bool map and wrap their synchronous results in
 * completed tasks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Presentation.Contract.Provider;

namespace TalreRen.Forms.Droid.Config
{
    /// <summary>
    /// One instance serves as the build, sign-in, feature-flag and feature-preview provider, so all
    /// of them see the same loaded values.
    /// </summary>
    public class AndroidBuildConfigProvider : IAndroidBuildConfigProvider, IBuildConfigProvider, IOAuthConfigProvider, IFeatureFlagProvider, IFeaturePreviewFlagProvider
    {
        #region Internal classes


        /// <summary>
        /// Target for the "features" JSON object. A key missing from that object leaves its
        /// property at the bool default of false, whatever fallback the matching public getter
        /// uses.
        /// </summary>
        private class FeaturesConfig
        {
            [JsonProperty("analyticsEnabled")]
            public bool AnalyticsEnabled { get; set; }

            [JsonProperty("companyUrlFreeEditingEnabled")]
            public bool CompanyUrlFreeEditingEnabled { get; set; }

            [JsonProperty("crashReportingEnabled")]
            public bool CrashReportingEnabled { get; set; }

            [JsonProperty("messengerSupportServiceEnabled")]
            public bool MessengerSupportServiceEnabled { get; set; }

            [JsonProperty("faqSupportServiceEnabled")]
            public bool FAQSupportServiceEnabled { get; set; }

            [JsonProperty("debugPageEnabled")]
            public bool DebugPageEnabled { get; set; }

            [JsonProperty("manualPermissionRulePollingEnabled")]
            public bool ManualPermissionRulePollingEnabled { get; set; }

            [JsonProperty("manualAutomationRulePollingEnabled")]
            public bool ManualAutomationRulePollingEnabled { get; set; }

            [JsonProperty("planViewerTapPlacementEnabled")]
            public bool PlanViewerTapPlacementEnabled { get; set; }

            [JsonProperty("requestForDemoEnabled")]
            public bool RequestForDemoEnabled { get; set; }

            [JsonProperty("contentEncryptionEnabled")]
            public bool ContentEncryptionEnabled { get; set; }

            [JsonProperty("unsyncedDataLocalNotificationWarningEnabled")]
            public bool UnsyncedDataLocalNotificationWarningEnabled { get; set; }

            [JsonProperty("teamSelectionOnProjectOpenedEnabled")]
            public bool TeamSelectionOnProjectOpenedEnabled { get; set; }

            [JsonProperty("projectSynchronizationCompatibilityServerCompatibilityCheckEnabled")]
            public bool ProjectSynchronizationCompatibilityServerCompatibilityCheckEnabled { get; set; }

            [JsonProperty("projectSynchronizationCompatibilityAppUpdateCheckEnabled")]
            public bool ProjectSynchronizationCompatibilityAppUpdateCheckEnabled { get; set; }

            [JsonProperty("issueEditAutoSelectNextStatusEnabled")]
            public bool IssueEditAutoSelectNextStatusEnabled { get; set; }

            [JsonProperty("appDiagnosticExportEncryptionEnabled")]
            public bool AppDiagnosticExportEncryptionEnabled { get; set; }

            [JsonProperty("projectInconsistencyCheckEnabled")]
            public bool ProjectInconsistencyCheckEnabled { get; set; }

            [JsonProperty("navigationTrackingEnabled")]
            public bool NavigationTrackingEnabled { get; set; }

            [JsonProperty("webViewConfigurationOverridingEnabled")]
            public bool WebViewConfigurationOverridingEnabled { get; set; }

            [JsonProperty("webViewDebuggingEnabled")]
            public bool WebViewDebuggingEnabled { get; set; }

            [JsonProperty("fieldHistoryInspectionEnabled")]
            public bool FieldHistoryInspectionEnabled { get; set; }

            [JsonProperty("diagnosticComputationEngineScenarioEnabled")]
            public bool DiagnosticComputationEngineScenarioEnabled { get; set; }

            [JsonProperty("diagnosticReachableServerScenarioEnabled")]
            public bool DiagnosticReachableServerScenarioEnabled { get; set; }

            [JsonProperty("diagnosticProjectConsistencyScenarioEnabled")]
            public bool DiagnosticProjectConsistencyScenarioEnabled { get; set; }

            [JsonProperty("diagnosticProjectCorruptionScenarioEnabled")]
            public bool DiagnosticProjectCorruptionScenarioEnabled { get; set; }

            [JsonProperty("diagnosticCrashReportingReportErrorScenarioEnabled")]
            public bool DiagnosticCrashReportingReportErrorScenarioEnabled { get; set; }

            [JsonProperty("diagnosticCrashReportingTestCrashScenarioEnabled")]
            public bool DiagnosticCrashReportingTestCrashScenarioEnabled { get; set; }
        }


        #endregion
        #region Implementation of IBuildConfigProvider

        #region Implementation of IBuildConfigProvider

        /// <summary>
        /// Deserializes straight into this instance, so the public properties and the private
        /// Features and FeaturePreviews are filled from matching JSON keys. Any failure is
        /// swallowed: if the resource is missing, the stream is null, the StreamReader constructor
        /// throws, and the object keeps null strings and a null Features. Callers then get the
        /// getter fallbacks rather than an exception.
        /// </summary>
        public AndroidBuildConfigProvider()
        {
            Assembly assembly = this.GetType().Assembly;
            try
            {
                using (Stream stream = assembly.GetManifestResourceStream("TalreRen.Forms.Droid.Config.buildConfig.json"))
                using (var reader = new StreamReader(stream))
                {
                    string json = reader.ReadToEnd();

                    // PopulateObject writes onto the existing object instead of creating a new
                    // one. Json.NET also fills the private properties here because they carry
                    // JsonProperty attributes.
                    JsonConvert.PopulateObject(json, this);
                }
            }
            catch (Exception)
            {
            }
        }


        [JsonProperty("applicationName")]
        public string ApplicationName { get; set; }

        [JsonProperty("flavorName")]
        public string FlavorName { get; set; }

        [JsonProperty("enabledPushNotificationHandlers")]
        public IEnumerable<string> EnabledPushNotificationHandlers { get; set; }

        [JsonProperty("oauthClientId")]
        public string OAuthClientId { get; set; }

        [JsonProperty("appCenterApiKey")]
        public string AppCenterApiKey { get; set; }

        [JsonProperty("freshchatAppId")]
        public string FreshchatAppId { get; set; }

        [JsonProperty("freshchatAppKey")]
        public string FreshchatAppKey { get; set; }

        [JsonProperty("freshchatDomain")]
        public string FreshchatDomain { get; set; }

        [JsonProperty("syncFusionLicenseKey")]
        public string SyncFusionLicenseKey { get; set; }

        /// <summary>
        /// Kept private so the flags are reached only through the getters below, which add
        /// fallbacks for a missing "features" section.
        /// </summary>
        [JsonProperty("features")]
        private FeaturesConfig Features { get; set; }

        /// <summary>
        /// Each flag reads the loaded value when "features" was present and otherwise uses the
        /// literal after ??. For example, a file without "features" gives AnalyticsEnabled false
        /// and ContentEncryptionEnabled true. A file with "features": {} gives false for both,
        /// because the nested object exists and its missing keys stay false.
        /// </summary>
        public bool AnalyticsEnabled => Features?.AnalyticsEnabled ?? false;
        public bool CompanyUrlFreeEditingEnabled => Features?.CompanyUrlFreeEditingEnabled ?? false;
        public bool CrashReportingEnabled => Features?.CrashReportingEnabled ?? false;
        public bool MessengerSupportServiceEnabled => Features?.MessengerSupportServiceEnabled ?? false;
        public bool FAQSupportServiceEnabled => Features?.FAQSupportServiceEnabled ?? false;
        public bool DebugPageEnabled => Features?.DebugPageEnabled ?? false;
        /// <summary>
        /// The public name uses "Rules" while the JSON-backed property uses "Rule". Both names
        /// refer to the same "manualPermissionRulePollingEnabled" key.
        /// </summary>
        public bool ManualPermissionRulesPollingEnabled => Features?.ManualPermissionRulePollingEnabled ?? false;
        public bool ManualAutomationRulesPollingEnabled => Features?.ManualAutomationRulePollingEnabled ?? false;
        public bool PlanViewerTapPlacementEnabled => Features?.PlanViewerTapPlacementEnabled ?? false;
        public bool RequestForDemoEnabled => Features?.RequestForDemoEnabled ?? false;
        /// <summary>
        /// The getters from here to NavigationTrackingEnabled fall back to true. They are on unless
        /// a "features" section exists and sets them false or leaves them out.
        /// </summary>
        public bool ContentEncryptionEnabled => Features?.ContentEncryptionEnabled ?? true;
        public bool UnsyncedDataLocalNotificationWarningEnabled => Features?.UnsyncedDataLocalNotificationWarningEnabled ?? true;
        public bool TeamSelectionOnProjectOpenedEnabled => Features?.TeamSelectionOnProjectOpenedEnabled ?? true;
        public bool ProjectSynchronizationCompatibilityServerCompatibilityCheckEnabled => Features?.ProjectSynchronizationCompatibilityServerCompatibilityCheckEnabled ?? true;
        public bool ProjectSynchronizationCompatibilityAppUpdateCheckEnabled => Features?.ProjectSynchronizationCompatibilityAppUpdateCheckEnabled ?? true;
        public bool IssueEditAutoSelectNextStatusEnabled => Features?.IssueEditAutoSelectNextStatusEnabled ?? true;
        public bool AppDiagnosticExportEncryptionEnabled => Features?.AppDiagnosticExportEncryptionEnabled ?? true;
        public bool ProjectInconsistencyCheckEnabled => Features?.ProjectInconsistencyCheckEnabled ?? true;
        public bool NavigationTrackingEnabled => Features?.NavigationTrackingEnabled ?? true;
        /// <summary>
        /// From here on the getters fall back to false again, as the ones above
        /// ContentEncryptionEnabled do.
        /// </summary>
        public bool WebViewConfigurationOverridingEnabled => Features?.WebViewConfigurationOverridingEnabled ?? false;
        public bool WebViewDebuggingEnabled => Features?.WebViewDebuggingEnabled ?? false;

        public bool FieldHistoryInspectionEnabled => Features?.FieldHistoryInspectionEnabled ?? false;

        public bool DiagnosticComputationEngineScenarioEnabled => Features?.DiagnosticComputationEngineScenarioEnabled ?? false;

        public bool DiagnosticReachableServerScenarioEnabled => Features?.DiagnosticReachableServerScenarioEnabled ?? false;

        public bool DiagnosticProjectConsistencyScenarioEnabled => Features?.DiagnosticProjectConsistencyScenarioEnabled ?? false;

        public bool DiagnosticProjectCorruptionScenarioEnabled => Features?.DiagnosticProjectCorruptionScenarioEnabled ?? false;

        public bool DiagnosticCrashReportingReportErrorScenarioEnabled => Features?.DiagnosticCrashReportingReportErrorScenarioEnabled ?? false;

        public bool DiagnosticCrashReportingTestCrashScenarioEnabled => Features?.DiagnosticCrashReportingTestCrashScenarioEnabled ?? false;

        /// <summary>
        /// Maps preview names to on/off values from the "featurePreviews" JSON object. It stays
        /// null if that key is absent or loading failed.
        /// </summary>
        [JsonProperty("featurePreviews")]
        private IDictionary<string, bool> FeaturePreviews { get; set; }

        /// <summary>
        /// Returns false when the map was never loaded or does not contain the name, and returns
        /// the stored bool otherwise. Lookup uses the dictionary's own key comparison, so the name
        /// must match the JSON key as stored.
        /// </summary>
        public Task<bool> IsFeaturePreviewEnabledAsync(string featureName)
        {
            if (FeaturePreviews == null)
            {
                return Task.FromResult(false);
            }


            if (!FeaturePreviews.TryGetValue(featureName, out bool value))
            {
                value = false;
            }

            return Task.FromResult(value);
        }

        /// <summary>
        /// Lists only the names whose value is true. For {"a": true, "b": false} it yields just
        /// "a", and it yields an empty sequence when no map was loaded.
        /// </summary>
        public Task<IEnumerable<string>> GetEnabledFeaturePreviewNamesAsync()
        {
            if (FeaturePreviews == null)
            {
                return Task.FromResult(Enumerable.Empty<string>());
            }

            // ToList takes a snapshot, so the returned sequence does not re-read the dictionary
            // when it is enumerated later.
            return Task.FromResult<IEnumerable<string>>(FeaturePreviews.Where(kvp => kvp.Value).Select(kvp => kvp.Key).ToList());
        }

        #endregion
        #endregion
    }
}
