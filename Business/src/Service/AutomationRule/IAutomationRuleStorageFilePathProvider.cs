/*
 * Returns the file path where automation rules are stored for a user and project.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Service.AutomationRule
{
    public interface IAutomationRuleStorageFilePathProvider
    {
        string GetFilePath(IUser user, IProject project);
    }
}
