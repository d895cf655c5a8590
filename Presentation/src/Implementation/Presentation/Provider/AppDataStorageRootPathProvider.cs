/*
 * Gives the path of a "Data" folder inside the app's private file storage, and creates that folder
 * when asked for it so callers receive a path that exists.
 */
using Common.Extension;
using System.IO;
using Presentation.Contract.Helper;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider
{
    public class AppDataStorageRootPathProvider : IAppDataStorageRootPathProvider
    {
        private readonly IAppFileStorageHelper _appFileStorageHelper;

        public AppDataStorageRootPathProvider(IAppFileStorageHelper appFileStorageHelper)
        {
            appFileStorageHelper.AssertNotNull(nameof(appFileStorageHelper));

            _appFileStorageHelper = appFileStorageHelper;
        }

        public string GetAppDataStorageRootPath()
        {
            var rootPath = Path.Combine(_appFileStorageHelper.AppPrivateFileStoragePath, "Data");
            // Directory.CreateDirectory does nothing if the folder already exists, so each call
            // can run it; parent folders are created too if missing.
            Directory.CreateDirectory(rootPath);

            return rootPath;
        }
    }
}
