using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project.Synchronization;
using TalreRen.RDrive.Synchronization.Contract;
using IProject = Business.Contract.Model.Project.IProject;

namespace Business.Service.Project.Synchronization
{
    /// <summary>
    /// Builds the sync configuration and the handle used to follow that run.
    /// </summary>
    internal interface ISynchronizationConfigurationFactory
    {
        /// <summary>
        /// Creates a <see cref="ISynchronizationConfiguration"/> object from the user project
        /// </summary>
        /// 
        /// <param name="user">The user performing the synchronization</param>
        /// <param name="project">The project to be synchronized</param>
        /// <param name="options">The synchronization options for setting the synchronization conditions</param>
        /// <param name="synchronizationSessionOptions">Information for associating with an existing session</param>
        /// 
        /// <returns>A tuple of the synchronization configuration and the synchronization handle</returns>
        (ISynchronizationConfiguration Configuration, SynchronizationHandle Handle) CreateConfiguration(
            IUser user,
            IProject project,
            SynchronizationOptions options,
            SynchronizationSessionOptions? synchronizationSessionOptions = default
        );
    }
}
