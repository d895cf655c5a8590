/*
 * Acts as a single reporting service that forwards each synchronization start and completion to
 * every service registered with it, in the order they were added. One lock guards both
 * registration and dispatch. As a result, add and remove calls wait while a notification is being
 * delivered, and the list is never changed during iteration.
 */
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.Service.Project;

public class ProjectSynchronizationReportingServiceRegistry : IProjectSynchronizationReportingServiceRegistry, IProjectSynchronizationReportingService
{
    private readonly object _lock;
    /// <summary>
    /// A plain list: adding the same service twice makes it receive each notification twice, and
    /// one remove takes away only its first occurrence.
    /// </summary>
    private readonly IList<IProjectSynchronizationReportingService> _services;
    private readonly ILogger _logger;
    
    public ProjectSynchronizationReportingServiceRegistry(ILogger logger)
    {
        logger.AssertNotNull(nameof(logger));

        _logger = logger;

        _lock = new object();
        _services = new List<IProjectSynchronizationReportingService>();
    }

    public void AddProjectSynchronizationReportingService(IProjectSynchronizationReportingService reportingService)
    {
        lock (_lock)
        {
            _logger.Debug($"Adding reporting service: {reportingService?.GetType().Name}");
            _services.Add(reportingService);
        }
    }

    public void RemoveProjectSynchronizationReportingService(IProjectSynchronizationReportingService reportingService)
    {
        lock (_lock)
        {
            _logger.Debug($"Removing reporting service: {reportingService?.GetType().Name}");
            _services.Remove(reportingService);
        }
    }

    public void OnProjectSynchronizationStarted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null)
    {
        lock (_lock)
        {
            // The same dictionary instance goes to every service in this call, so entries one
            // service adds are visible to those after it; null is first replaced by a new empty
            // one.
            attachments ??= new Dictionary<string, object>();

            foreach (var service in _services)
            {
                // If a service throws, the loop stops and later services are not notified of this
                // event.
                service.OnProjectSynchronizationStarted(project, synchronizationHandle, attachments);
            }
        }
    }

    public void OnProjectSynchronizationCompleted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object> attachments = null)
    {
        lock (_lock)
        {
            attachments ??= new Dictionary<string, object>();

            foreach (var service in _services)
            {
                service.OnProjectSynchronizationCompleted(project, synchronizationHandle, attachments);
            }
        }
    }
}
