/*
 * Start and stop callbacks for the push and pull data phases. Only pull reports intermediate
 * progress.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface ISynchronizationDataProgressListener
    {
        void OnPushDataStarted();

        void OnPushDataStopped();

        void OnPullDataStarted();

        void OnPullDataProgress(DataDownloadProgress dataDownloadProgress);

        void OnPullDataStopped();
    }
}
