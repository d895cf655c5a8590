/*
 * Returns directory paths at three scopes: app-wide, per user, and per user and project together.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Delegate
{
    public interface IBusinessFilePathDelegate
    {
        string GetAppContextDirectoryPath();

        string GetUserContextDirectoryPath(IUser user);

        string GetProjectContextDirectoryPath(IUser user, IProject project);
    }
}
