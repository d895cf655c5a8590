/*
 * Supports the project synchronization view by building step view models for a synchronization and
 * by turning a synchronization failure into a displayable error.
 */
using System;
using System.Collections.Generic;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;

namespace Presentation.ViewModel.Project
{
    /// <summary>
    /// Encapsulates all interaction for the the Project Synchronization View Model
    /// </summary>
    public interface IProjectSynchronizationViewModelDelegate
    {
        /// <summary>
        /// The steps come back through the out parameter, and the returned IDisposable is the
        /// caller's to dispose.
        /// </summary>
        IDisposable CreateAndMaintainSteps(
            ISynchronizationHandle synchronizationHandle,
            out IReadOnlyList<ProjectSynchronizationStepViewModel> stepViewModels);

        IProjectSynchronizationError GetSynchronizationErrorMessage(IProject project,
            Exception synchronizationException, IDictionary<string, object> attachments = null);
    }
}
