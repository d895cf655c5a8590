/*
 * Builds a metadata entry named "CurrentProject" that describes whatever project the project
 * manager holds at the moment of the call. When a project is open, the collector awaits the
 * settings service and combines project identity with a few settings into a string dictionary. The
 * synchronization mode is mapped to fixed names by Convert. With no project open, the entry
 * carries the single value "None" and the settings service is never called.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Settings;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    /// <summary>
    /// Reports identity and selected settings of the current project, or "None" when no project is
    /// open.
    /// </summary>
    internal class CurrentProjectMetaDataCollector : IMetaDataCollector
    {
        private readonly IProjectManager _projecManager;
        private readonly ISettingsService _projectSettingsService;

        public CurrentProjectMetaDataCollector(IProjectManager projectManager, ISettingsService projectSettingsService)
        {
            // Both dependencies pass through AssertNotNull before being stored, so the methods
            // below dereference the fields without checks.
            projectManager.AssertNotNull(nameof(projectManager));
            projectSettingsService.AssertNotNull(nameof(projectSettingsService));
            _projecManager = projectManager;
            _projectSettingsService = projectSettingsService;
        }

        public async Task<MetaData> CollectMetaDataAsync()
        {
            // The project is read once into a local, so every attribute and the null check below
            // refer to the same instance even across the await.
            IProject project = _projecManager.CurrentProject;

            string metaName = "CurrentProject";
            if (project != null)
            {
                // Settings are fetched only when a project is open.
                Settings projectSettings = await _projectSettingsService.GetSettingsAsync();
                
                // If ProjectSynchronizationOptions is null, the mode entry becomes "Unknown"
                // through Convert, but the threshold entry's value is null because the whole ?.
                // chain, ToString included, short-circuits.
                var attributes = new Dictionary<string, string>
                {
                    {"Id", project.Id},
                    {"Code", project.Code},
                    {"DisplayName", project.DisplayName},
                    {"SettingsCompanyURL", projectSettings.CompanyURL},
                    {"SettingsUseInAppCameraService", projectSettings.UseInAppCameraService.ToString()},
                    {"SettingsProjectSynchronizationMode", Convert(projectSettings.ProjectSynchronizationOptions?.SynchronizationMode)},
                    {"SettingsProjectClosedItemRelatedResourcesRetentionThreshold", projectSettings.ProjectSynchronizationOptions?.ClosedItemRelatedResourcesRetentionThreshold.ToString()}
                };

                return new MetaData(metaName, attributes);
            }
            
            // No-project case uses the single-value constructor instead of an attribute
            // dictionary.
            return new MetaData(metaName, "None");
        }

        /// <summary>
        /// Null or unlisted modes are reported as "Unknown".
        /// </summary>
        private static string Convert(ProjectSynchronizationMode? projectSynchronizationMode)
        {
            // A null mode, such as one produced by missing synchronization options, gives
            // "Unknown" without reaching the switch.
            if (projectSynchronizationMode == null)
            {
                return "Unknown";
            }

            switch (projectSynchronizationMode.Value)
            {

                case ProjectSynchronizationMode.OfflineMode:
                    return "OfflineMode";

                case ProjectSynchronizationMode.FullOnlineMode:
                    return "FullOnlineMode";

                case ProjectSynchronizationMode.BasicOnlineMode:
                    return "BasicOnlineMode";

                // Any value outside the three named members, for example an integer cast to the
                // enum, also yields "Unknown".
                default:
                    return "Unknown";
            }
        }
    }
}
