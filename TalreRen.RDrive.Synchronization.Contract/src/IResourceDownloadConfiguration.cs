/*
 * Optional download paging and retry settings; either one may be null.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface IResourceDownloadConfiguration
    {
        int? PageSize { get; }

        int? RetryCount { get; }
    }
}
