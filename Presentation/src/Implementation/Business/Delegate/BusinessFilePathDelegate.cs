/*
 * Answers the business layer's directory path requests for the app, user and project scopes by
 * delegating each to the file storage helper, which decides the actual paths.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Delegate;
using Common.Extension;
using Presentation.Contract.Helper;

namespace Presentation.Implementation.Business.Delegate
{
    /// <inheritdoc />
    public class BusinessFilePathDelegate : IBusinessFilePathDelegate
    {
        private readonly IFileStorageHelper _fileStorageHelper;

        public BusinessFilePathDelegate(IFileStorageHelper fileStorageHelper)
        {
            fileStorageHelper.AssertNotNull(nameof(fileStorageHelper));
            _fileStorageHelper = fileStorageHelper;
        }

        /// <inheritdoc />
        public string GetAppContextDirectoryPath()
        {
            // The app-scoped path depends on neither a user nor a project.
            return _fileStorageHelper.GetAppContextDirectoryPath();
        }

        /// <inheritdoc />
        public string GetProjectContextDirectoryPath(IUser user, IProject project)
        {
            // User and project are passed on unchecked; how a null is treated is left to the
            // helper.
            return _fileStorageHelper.GetProjectContextDirectoryPath(user, project);
        }

        /// <inheritdoc />
        public string GetUserContextDirectoryPath(IUser user)
        {
            return _fileStorageHelper.GetUserContextDirectoryPath(user);
        }
    }
}
