using Business.Contract.Model.Installation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using System;
using System.Threading.Tasks;

namespace Business.Contract.Service.Installation
{
    /// <summary>
    ///     Service enabling the registration of <see cref="IInstallationInfo">session installation information</see>.
    /// </summary>
    public interface IInstallationInfoService
    {
        /// <summary>
        ///     Asynchronously retrieve registered session installation information for a specific user and project.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="user"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="project"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="project"/> is not accessible by this user.</exception>
        Task<IInstallationInfo> GetRegisteredInstallationInfoAsync(IUser user, IProject project);

        /// <summary>
        ///     Mark an <see cref="IInstallationInfo"/> as registered.
        /// </summary>
        /// <remarks>
        ///     Every <see cref="IInstallationInfo"/> older than the provided one will not be returned when using
        ///     <see cref="GetRegisteredInstallationInfoAsync"/>.
        /// </remarks>
        /// <param name="user">User who is registering the installation info.</param>
        /// <param name="project">Project in which the installation info is registered.</param>
        /// <param name="installationInfo"><see cref="IInstallationInfo"/> to mark as registered.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="user"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="project"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">If <paramref name="project"/> is not accessible by <paramref name="user"/>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="installationInfo"/> is <c>null</c>.</exception>
        Task MarkInstallationInfoAsRegisteredAsync(IUser user, IProject project,
            IInstallationInfo installationInfo);
    }
}
