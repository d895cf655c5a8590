/*
 * Builds and creates the on-disk folder layout under the app data root: a shared AppData folder,
 * and per-company, per-user and per-project folders whose names are encrypted values. The root
 * path is read once at construction. Each getter combines it with the needed segments and creates
 * the directory before returning it, so callers always get an existing path.
 */
using System;
using System.IO;
using Business.Contract.Model.User;
using Business.Contract.Service.ContentEncryption;
using Common.Extension;
using Presentation.Contract.Helper;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;

namespace Presentation.Helper
{
    public class FileStorageHelper : IFileStorageHelper
    {
        private readonly IAppDataStorageRootPathProvider _appDataStorageRootPathProvider;
        private readonly IConfigurationManager _configurationManager;
        private readonly IContentEncryptionService _contentEncryptionService;
        /// <summary>
        /// Captured in the constructor, so later changes reported by the provider are not seen by
        /// this instance.
        /// </summary>
        private readonly string _appDataStorageRootPath;

        public FileStorageHelper(
            IAppDataStorageRootPathProvider appDataStorageRootPathProvider,
            IConfigurationManager configurationManager,
            IContentEncryptionService contentEncryptionService
        ) {
            appDataStorageRootPathProvider.AssertNotNull(nameof(appDataStorageRootPathProvider));
            configurationManager.AssertNotNull(nameof(configurationManager));
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));

            _appDataStorageRootPathProvider = appDataStorageRootPathProvider;
            _configurationManager = configurationManager;
            _contentEncryptionService = contentEncryptionService;

            _appDataStorageRootPath = _appDataStorageRootPathProvider.GetAppDataStorageRootPath();
        }

        public string GetAppContextDirectoryPath()
        {
            var directoryPath = Path.Combine(_appDataStorageRootPath, "AppData");
            EnsureDirectoryPathExists(directoryPath);

            return directoryPath;
        }

        public string GetUserContextDirectoryPath(IUser user)
        {
            // Blocks on the async encryption with Result; the encrypted user id becomes the folder
            // name.
            var encryptedUserId = _contentEncryptionService.EncryptStringAsync(user.Id).Result;
            // Example layout: root/Companies/<encrypted company>/<encrypted user id>.
            var directoryPath = Path.Combine(_appDataStorageRootPath, "Companies", GetCompanyName(), encryptedUserId);

            EnsureDirectoryPathExists(directoryPath);

            return directoryPath;
        }

        public string GetProjectContextDirectoryPath(IUser user, Business.Contract.Model.Project.IProject project)
        {
            project.AssertNotNull(nameof(project));
            user.AssertNotNull(nameof(user));

            var encryptedProjectCode = _contentEncryptionService.EncryptStringAsync(project.Code).Result;
            // Nests under the user folder, which GetUserContextDirectoryPath creates first.
            var directoryPath = Path.Combine(GetUserContextDirectoryPath(user), encryptedProjectCode);

            EnsureDirectoryPathExists(directoryPath);

            return directoryPath;
        }

        public void EnsureDirectoryPathExists(string directoryPath)
        {
            // CreateDirectory creates any missing parent folders and does nothing if the folder
            // already exists.
            Directory.CreateDirectory(directoryPath);
        }

        public void EnsureFileDirectoryPathExist(string filePath)
        {
            EnsureDirectoryPathExists(Path.GetDirectoryName(filePath));
        }

        private string GetCompanyName()
        {
            // Example: a URL of "ab:/cd" becomes "abcd"; only the first 15 characters are kept
            // before encryption, and a null URL stays null.
            var url = _configurationManager.ServerBaseURL?.Replace("/", "").Replace(":", "");
            var name = url?.Substring(0, Math.Min(15, url.Length));
            return _contentEncryptionService.EncryptStringAsync(name).Result;
        }
    }
}
