/*
 * Keeps one mutable step-state object per synchronization, keyed by its handle, and drops it when
 * the synchronization completes. State is not created on start but lazily by the first
 * GetMutableState call. After completion, a new call for the same handle yields a fresh, empty
 * state.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Presentation.Contract.Service.Project;

namespace Presentation.Implementation.Presentation.ViewModel.Project
{
    public class ProjectSynchronizationViewModelStateManager : IProjectSynchronizationViewModelStateManager, IProjectSynchronizationReportingService
    {
        /// <summary>
        /// Declared as IDictionary but must hold a ConcurrentDictionary, because GetMutableState
        /// casts it back to reach GetOrAdd.
        /// </summary>
        private readonly IDictionary<ISynchronizationHandle, ProjectSynchronizationViewModelMutableState> _mapping;

        public ProjectSynchronizationViewModelStateManager()
        {
            _mapping = new ConcurrentDictionary<ISynchronizationHandle, ProjectSynchronizationViewModelMutableState>();
        }

        public ProjectSynchronizationViewModelMutableState GetMutableState(ISynchronizationHandle synchronizationHandle)
        {
            // Lookup and add happen in one atomic step, so callers racing on a new handle all
            // receive the same stored state.
            var state = ((ConcurrentDictionary<ISynchronizationHandle, ProjectSynchronizationViewModelMutableState>)_mapping)
                .GetOrAdd(synchronizationHandle, _ => new ProjectSynchronizationViewModelMutableState());

            return state;
        }

        public void OnProjectSynchronizationCompleted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object>? attachments = null)
        {
            // Removing a handle that was never looked up has no effect.
            _mapping.Remove(synchronizationHandle);
        }

        public void OnProjectSynchronizationStarted(IProject project, ISynchronizationHandle synchronizationHandle, IDictionary<string, object>? attachments = null)
        {
        }
    }
}
