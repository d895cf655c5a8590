/*
 * Resolves the log directory as a "Log" subfolder of the app data storage root. It creates that
 * folder if needed before returning the path.
 */
using System.IO;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider
{
    internal class LogDirectoryPathProvider : ILogDirectoryPathProvider
    {
        private readonly IAppDataStorageRootPathProvider _appDataStorageRootPathProvider;

        public LogDirectoryPathProvider(IAppDataStorageRootPathProvider appDataStorageRootPathProvider)
        {
            appDataStorageRootPathProvider.AssertNotNull(nameof(appDataStorageRootPathProvider));
            _appDataStorageRootPathProvider = appDataStorageRootPathProvider;
        }

        public string GetLogDirectoryPath()
        {
            string logDirectoryRootPath = Path.Combine(_appDataStorageRootPathProvider.GetAppDataStorageRootPath(), "Log");
            // CreateDirectory does nothing when the folder already exists, so it can run on every
            // call and callers can write log files straight away.
            Directory.CreateDirectory(logDirectoryRootPath);

            return logDirectoryRootPath;
        }
    }
}
