/*
 * Pairs an uploadable resource with its UploadStatus and a storage id.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public interface IResourceUploadResult
    {
        IUploadableResource Resource { get; }

        UploadStatus UploadStatus { get; }
        string StorageId { get; }
    }
}
