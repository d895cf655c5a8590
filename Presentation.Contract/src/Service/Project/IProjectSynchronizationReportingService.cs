using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using System.Collections.Generic;

namespace Presentation.Contract.Service.Project
{
    /// <summary>
    /// This interface declares methods for project synchronization reporting.
    /// </summary>
    public interface IProjectSynchronizationReportingService
    {
        /// <summary>
        /// Subscription for project synchronization started event.
        /// </summary>
        /// <param name="project">Project</param>
        /// <param name="synchronizationHandle">Synchronization handle</param>
        /// <param name="attachments">Additional info</param>
        void OnProjectSynchronizationStarted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null);

        /// <summary>
        /// Subscription for project synchronization completed event.
        /// </summary>
        /// <param name="project">Project</param>
        /// <param name="synchronizationHandle">Synchronization handle</param>
        /// <param name="attachments">Additional info</param>
        void OnProjectSynchronizationCompleted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null);
    }
}
