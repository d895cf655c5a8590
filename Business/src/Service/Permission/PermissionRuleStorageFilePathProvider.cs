/*
 * Locates the permission rule cache file by joining the directory that the file path delegate
 * returns for a user and project with a fixed file name.
 */
using System.IO;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Delegate;

namespace Business.Service.Permission
{
    public class PermissionRuleStorageFilePathProvider : IPermissionRuleStorageFilePathProvider
    {
        private const string _storageFileName = "permissionRule.cache.json";
        private readonly IBusinessFilePathDelegate _businessFilePathDelegate;

        public PermissionRuleStorageFilePathProvider(
            IBusinessFilePathDelegate businessFilePathDelegate
        ) 
        {
            _businessFilePathDelegate   = businessFilePathDelegate;
        }

        /// <summary>
        /// For a context directory of /data/ctx this returns /data/ctx/permissionRule.cache.json;
        /// every user and project pair gets its own file only through that directory.
        /// </summary>
        public string GetFilePath(IUser user, IProject project) => Path.Combine(
            _businessFilePathDelegate.GetProjectContextDirectoryPath(user, project),
            _storageFileName
        );
    }
}
