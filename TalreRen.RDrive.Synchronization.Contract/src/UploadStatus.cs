/*
 * Upload outcome. Unknown is zero and so is the default value.
 */
namespace TalreRen.RDrive.Synchronization.Contract
{
    public enum UploadStatus
    {
        Unknown,
        Uploaded,
        Error
    }
}
