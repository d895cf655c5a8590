/*
 * Exposes one read-only string property holding the app's private directory path.
 */
namespace Business.Delegate
{
    public interface IBusinessAppPrivateDirectoryPathProviderDelegate
    {
        string AppPrivateDirectoryPath { get; }
    }
}
