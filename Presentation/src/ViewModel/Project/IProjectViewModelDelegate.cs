using System;
using System.Reactive;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Synchronization;
using Presentation.ViewModel.Common;

namespace Presentation.ViewModel.Project
{
    /// <summary>
    /// Encapsulates Project information for display purpose
    /// </summary>
    public interface IProjectViewModelDelegate
    {
        /// <summary>
        /// <param name="refreshTriggerObservable">Emits when the observable need to refresh.</param>
        /// </summary>
        IObservable<InformativeMessage> ObserveLastSynchronizationDate(IProject project, IObservable<Unit> refreshTriggerObservable);

        /// <summary>
        /// Returns null when no sync session options apply to the project.
        /// </summary>
        Task<SynchronizationSessionOptions?> GetSynchronizationSessionOptionsAsync(IProject project);
    }
}
