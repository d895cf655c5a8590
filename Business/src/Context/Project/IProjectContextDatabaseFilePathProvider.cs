/*
 * Maps a user and project pair to the file paths of the project's three databases: main,
 * projection and metadata.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Context.Project
{
    public interface IProjectContextDatabaseFilePathProvider
    {
        string GetProjectDatabaseFilePath(IUser user, IProject project);

        string GetProjectProjectionDatabaseFilePath(IUser user, IProject project);

        string GetProjectMetaDataDatabaseFilePath(IUser user, IProject project);
    }
}
