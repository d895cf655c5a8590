/*
 * Handle on one synchronization session. It exposes the target project, session id, status and
 * progress, raises property change notifications and can be cancelled.
 */
using System;
using System.ComponentModel;
using Business.Contract.Model.Project;

namespace Business.Contract.Service.Project.Synchronization
{
    public interface ISynchronizationHandle : INotifyPropertyChanged
    {
        IProject TargetProject { get; }

        string SynchronizationSessionId { get; }

        SynchronizationStatus Status { get; }

        ISynchronizationProgress SynchronizationProgress { get; }

        /// <summary>
        /// Status only reports Faulted, while the exception behind the failure is read through this
        /// method.
        /// </summary>
        Exception GetSynchronizationException();

        void CancelSynchronization();
    }
}
