/*
 * Exposes the app's root, private and public file storage paths as strings.
 */
namespace Presentation.Contract.Helper
{
    public interface IAppFileStorageHelper
    {
        string AppRootFileStoragePath { get; }
        string AppPrivateFileStoragePath { get; }
        string AppPublicFileStoragePath { get; }
    }
}
