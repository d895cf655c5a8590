namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface declares feature flags used in the app.
    /// </summary>
    public interface IFeatureFlagProvider
    {
        /// <summary>
        /// Gets whether company url can be changed during sign in. Sometimes companies navigate to a new url for the deployment(for example DNS didn't work out and they use IP address).
        /// </summary>
        bool CompanyUrlFreeEditingEnabled { get; }

        /// <summary>
        /// Gets whether analytics are enabled. Note that analytics will be still collected, but not reported.
        /// </summary>
        bool AnalyticsEnabled { get; }

        /// <summary>
        /// Gets whether crash reporting is enabled
        /// </summary>
        bool CrashReportingEnabled { get; }

        /// <summary>
        /// Gets whether messenger app should be opened as a support service from "Get Help" screen.
        /// </summary>
        bool MessengerSupportServiceEnabled { get; }

        /// <summary>
        /// Gets whether FAQ link should be opened as a support service from "Get Help" screen.
        /// </summary>
        bool FAQSupportServiceEnabled { get; }

        /// <summary>
        /// Gets whether the debug page is enabled.
        /// </summary>
        bool DebugPageEnabled { get; }

        /// <summary>
        /// Gets whether DeepLinkService should automatically set the <see cref="IIssueStatus" /> to the next status during issue edit.
        /// </summary>
        bool IssueEditAutoSelectNextStatusEnabled { get; }

        /// <summary>
        /// Gets whether periodic polling for new permission rules(that correspond to modified issue/form templates) is enabled or not.
        /// </summary>
        bool ManualPermissionRulesPollingEnabled { get; }

        /// <summary>
        /// Gets whether periodic polling for new automation rules(that correspond to modified issue/form templates) is enabled or not.
        /// </summary>
        bool ManualAutomationRulesPollingEnabled { get; }

        /// <summary>
        /// Gets whether placement of plan items using tap gesture in the plan viewer is enabled.
        /// </summary>
        bool PlanViewerTapPlacementEnabled { get; }

        /// <summary>
        /// Gets whether accessing the app with an anonymous demo user is enabled.
        /// </summary>
        bool RequestForDemoEnabled { get; }

        /// <summary>
        /// Gets whether project content related features are enabled, for example auto encryption when project encryption is switched on.
        /// </summary>
        bool ContentEncryptionEnabled { get; }

        /// <summary>
        /// Gets whether warning about syncing data to useful destination in case there are unsynced items is enabled.
        /// </summary>
        bool UnsyncedDataLocalNotificationWarningEnabled { get; }

        /// <summary>
        /// Gets whether team selection should be suggested when a project with multiple teams & current user assigned to at least two of them is opened.
        /// </summary>
        bool TeamSelectionOnProjectOpenedEnabled { get; }

        /// <summary>
        /// Gets whether check for project synchronization comability(server etc.) is enabled.
        /// </summary>
        bool ProjectSynchronizationCompatibilityServerCompatibilityCheckEnabled { get; }

        /// <summary>
        /// Gets whether check for project synchronization comability(app version update) is enabled.
        /// </summary>
        bool ProjectSynchronizationCompatibilityAppUpdateCheckEnabled { get; }

        /// <summary>
        /// Gets whether exported diagnostic data are encrypted.
        /// </summary>
        bool AppDiagnosticExportEncryptionEnabled { get; }

        /// <summary>
        /// Gets whether check for project inconsistency is enabled.<br />
        /// NOTE: A project is called inconsistent if its GeometryLayer.Index/LinkLayer.Index/TextLayer.Index/NoteLayer.Index(analytics data that are maintained in field data recorder) don't match MapServer data.
        /// </summary>
        bool ProjectInconsistencyCheckEnabled { get; }

        /// <summary>
        /// Gets whether navigation tracking is enabled in which all "navigation" interactions with stopwatch are collected (exact time of interactions). Note data are first aggregated and then shared - see <see cref="IFeatureFlagProvider.AnalyticsEnabled" />.
        /// </summary>
        bool NavigationTrackingEnabled { get; }

        /// <summary>
        /// Gets whether client logic for overriding webview configuration(for example caching etc.) from server is enabled.
        /// </summary>
        bool WebViewConfigurationOverridingEnabled { get; }

        /// <summary>
        /// Gets whether webview debugging(remote web inspector mainly) is enabled.
        /// </summary>
        bool WebViewDebuggingEnabled { get; }

        /// <summary>
        /// Gets whether field history inspection(all field changes recored in the item history service are aggregated by field and presented to the user as an item appeared/updated/deleted/etc. indicator attached to a field) is enabled.
        /// </summary>
        bool FieldHistoryInspectionEnabled { get; }

        /// <summary>
        /// Gets whether computation engine scenario is enabled on diagnostic page(that basically executes few computation engine expression evalutation samples).
        /// </summary>
        bool DiagnosticComputationEngineScenarioEnabled { get; }

        /// <summary>
        /// Gets whether reachable server scenario is enabled on diagnostic page(that basically checks if the server website is reachable).
        /// </summary>
        bool DiagnosticReachableServerScenarioEnabled { get; }

        /// <summary>
        /// Gets whether project consistency scenario is enabled on diagnostic page(that basically executes stored procedures to make sure relevant tables are in synch).
        /// </summary>
        bool DiagnosticProjectConsistencyScenarioEnabled { get; }

        /// <summary>
        /// Gets whether project corruption scenario is enabled on diagnostic page(that basically checks if the project data file is already downloaded and if so if its header is valid AQF file).
        /// </summary>
        bool DiagnosticProjectCorruptionScenarioEnabled { get; }

        /// <summary>
        /// Gets whether crash/error reporting scenario is enabled on diagnostic page(that basically executes error/crash reporting with some samples).
        /// </summary>
        bool DiagnosticCrashReportingReportErrorScenarioEnabled { get; }

        /// <summary>
        /// Gets whether crash/error reporting test crash scenario is enabled on diagnostic page(that basically crashed the app with a sample exception).
        /// </summary>
        bool DiagnosticCrashReportingTestCrashScenarioEnabled { get; }
    }
}
