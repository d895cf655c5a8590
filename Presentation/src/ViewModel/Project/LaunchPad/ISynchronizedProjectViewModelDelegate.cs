/*
 * Observes, for a project, the last synchronization date text with a message, and whether unsynced
 * data exists.
 */
using Business.Contract.Model.Project;
using System;

namespace Presentation.ViewModel.Project.LaunchPad
{
    public interface ISynchronizedProjectViewModelDelegate
    {
        IObservable<(string lastModifiedDate, Common.InformativeMessage syncMessage)> ObserveLastSynchronizationDate(IProject project);

        IObservable<bool> ObserveHasUnsyncedData(IProject project);
    }
}
