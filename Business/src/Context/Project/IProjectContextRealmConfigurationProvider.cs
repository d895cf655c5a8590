/*
 * Supplies Realm configurations for a project's main, projection and metadata databases from a
 * user and project pair. It also inherits the general path-based lookup.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Realms;

namespace Business.Context.Project
{
    internal interface IProjectContextRealmConfigurationProvider : IRealmConfigurationProvider
    {
        RealmConfiguration GetProjectRealmConfiguration(IUser user, IProject project);

        RealmConfiguration GetProjectProjectionRealmConfiguration(IUser user, IProject project);

        RealmConfiguration GetProjectMetaDataRealmConfiguration(IUser user, IProject project);

        /// <summary>
        /// This path-based overload serves only the metadata database.
        /// </summary>
        RealmConfiguration GetProjectMetaDataRealmConfiguration(string dbPath);
    }
}
