/*
 * Receives a project together with its new local state, which is one of deleted, synchronized or
 * recovered.
 */
using Business.Contract.Model.Project;
using Common;

namespace Business.Service.Project
{
    internal enum LocalState
    {
        Deleted,
        Synchronized,
        Recovered
    }

    internal interface IProjectLocalStateListener
    {
        void OnProjectStateChanged(IProject project, LocalState localState);
    }
}
