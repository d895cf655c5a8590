/*
 * Start, progress and stop callbacks for resource upload and download. Uploads report plain
 * TransferProgress and end with per-resource results. Downloads report page-based
 * ResourceDownloadTransferProgress.
 */
using CoreWebApi.Sync;
using System.Collections.Generic;

namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface ISynchronizationResourceTransferProgressListener
    {
        void OnPushResourcesUploadStarted();
        void OnPushResourcesUploadProgress(TransferProgress transferProgress);
        void OnPushResourcesUploadStopped(IEnumerable<IResourceUploadResult> results);

        void OnPullResourcesDownloadStarted();
        void OnPullResourcesDownloadProgress(ResourceDownloadTransferProgress transferProgress);
        void OnPullResourcesDownloadStopped();
    }
}
