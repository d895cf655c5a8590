using System.Runtime.CompilerServices;

namespace Presentation.Contract.Service.Project
{
    /// <summary>
    /// This interface declares methods for project synchronization reporing service registry.
    /// </summary>
    public interface IProjectSynchronizationReportingServiceRegistry
    {
        /// <summary>
        /// Adds project synchronization reporting service.
        /// </summary>
        /// <param name="reportingService">Reporting service</param>
        void AddProjectSynchronizationReportingService(IProjectSynchronizationReportingService reportingService);

        /// <summary>
        /// Removes project synchronization reporting service.
        /// </summary>
        /// <param name="reportingService">Reporting service</param>
        void RemoveProjectSynchronizationReportingService(IProjectSynchronizationReportingService reportingService);
    }
}
