/*
 * Resolves storage directories at app, user and project scope. It also creates missing
 * directories, given either a directory path or a file path whose parent directory is needed.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Presentation.Contract.Helper
{
    public interface IFileStorageHelper
    {
        string GetAppContextDirectoryPath();
        string GetUserContextDirectoryPath(IUser user);
        string GetProjectContextDirectoryPath(IUser user, IProject project);

        void EnsureDirectoryPathExists(string directoryPath);
        void EnsureFileDirectoryPathExist(string filePath);
    }
}
