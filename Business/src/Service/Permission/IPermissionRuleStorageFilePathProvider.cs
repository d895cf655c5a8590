/*
 * Returns the file path where permission rules are stored for a user and project.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Service.Permission
{
    public interface IPermissionRuleStorageFilePathProvider
    {
        string GetFilePath(IUser user, IProject project);
    }
}
