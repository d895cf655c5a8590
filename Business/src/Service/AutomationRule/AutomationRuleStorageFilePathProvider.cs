/*
 * Builds the cache file path for a user and project by joining the project context directory,
 * which the delegate supplies, with a fixed file name.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Delegate;
using System.IO;

namespace Business.Service.AutomationRule
{
    public class AutomationRuleStorageFilePathProvider : IAutomationRuleStorageFilePathProvider
    {
        /// <summary>
        /// The file name is the same for every project; only the directory from the delegate tells
        /// projects apart.
        /// </summary>
        private const string _storageFileName = "automationRule.cache.json";

        private readonly IBusinessFilePathDelegate _businessFilePathDelegate;

        public AutomationRuleStorageFilePathProvider(IBusinessFilePathDelegate businessFilePathDelegate)
        {
            _businessFilePathDelegate = businessFilePathDelegate;
        }

        public string GetFilePath(IUser user, IProject project)
            => Path.Combine(_businessFilePathDelegate.GetProjectContextDirectoryPath(user, project), _storageFileName);
    }
}
