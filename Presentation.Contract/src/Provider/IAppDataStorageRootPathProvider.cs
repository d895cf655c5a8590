/*
 * Returns the root path under which app data is stored.
 */
namespace Presentation.Contract.Provider
{
    public interface IAppDataStorageRootPathProvider
    {
        string GetAppDataStorageRootPath();
    }
}
