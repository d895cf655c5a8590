/*
 * Fans each project synchronization start and completion out to a list of reporting services. It
 * calls them in list order and passes all of them one shared attachments dictionary, so values
 * that one service adds can be seen by the services after it and by the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Common.Extension;
using Presentation.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.Service.Project
{
    public class CompositeProjectSynchronizationReportingService : IProjectSynchronizationReportingService
    {
        private readonly IEnumerable<IProjectSynchronizationReportingService> _services;

        public CompositeProjectSynchronizationReportingService(IEnumerable<IProjectSynchronizationReportingService> services)
        {
            services.AssertNotNull(nameof(services));
            // ToList snapshots the injected sequence, so it is enumerated only once here and not
            // again on every callback.
            _services = services.ToList();
        }

        public void OnProjectSynchronizationCompleted(
            IProject project,
            ISynchronizationHandle synchronizationHandle,
            IDictionary<string, object>? attachments = null)
        {
            // A null argument becomes one new dictionary before the loop, so all services still
            // share it. An exception from any service ends the loop and skips the rest.
            if (attachments == null) attachments = new Dictionary<string, object>();
            
            foreach (var service in _services)
            {
                service.OnProjectSynchronizationCompleted(project, synchronizationHandle, attachments);
            }
        }

        public void OnProjectSynchronizationStarted(
            IProject project,
            ISynchronizationHandle synchronizationHandle,
            IDictionary<string, object>? attachments = null)
        {
            if (attachments == null) attachments = new Dictionary<string, object>();
            
            foreach (var service in _services)
            {
                service.OnProjectSynchronizationStarted(project, synchronizationHandle, attachments);
            }
        }
    }
}
