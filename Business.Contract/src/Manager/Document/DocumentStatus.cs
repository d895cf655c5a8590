/*
 * Document states; Unknown comes first, so it is the enum's default value zero.
 */
namespace Business.Contract.Manager.Document
{
    public enum DocumentStatus
    {
        Unknown,
        Downloaded,
        Outdated,
        DownloadInProgress,
        NotDownloaded,
        NoLatestRevision
    }
}
