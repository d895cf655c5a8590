/*
 * Turns a project synchronization mode value into display text by picking one resource string for
 * each of the three known modes.
 */
using Business.Contract.Service.Project.Synchronization;
using Presentation.Contract.Formatter;
using Presentation.Resources.i18n;

namespace Presentation.Implementation.Presentation.Formatter.Project
{
    /// <summary>
    /// Maps each sync mode to its localized explanation.
    /// </summary>
    public class ProjectSynchronizationModeFormatter : IFormatter<ProjectSynchronizationMode>
    {
        /// <summary>
        /// Any other value, such as an undefined cast integer, matches the discard arm and returns
        /// null rather than throwing, so callers must handle a missing message.
        /// </summary>
        public string? Format(ProjectSynchronizationMode t)
            => t switch
            {
                ProjectSynchronizationMode.OfflineMode => Strings.SettingsProjectSynchronizationOptionsProjectSynchronizationModeOfflineModeMessage,
                ProjectSynchronizationMode.FullOnlineMode => Strings.SettingsProjectSynchronizationOptionsProjectSynchronizationModeFullOnlineModeMessage,
                ProjectSynchronizationMode.BasicOnlineMode => Strings.SettingsProjectSynchronizationOptionsProjectSynchronizationModeBaseOnlineModeMessage,
                _ => default,
            };
    }
}
