namespace TalreRen.RDrive.Synchronization.Contract.Storage
{
    /// <summary>
    /// Provides informations on the operation.
    /// </summary>
    internal interface IStorageResult
    {
        /// <summary>
        /// Information on the desired file/resource.
        /// </summary>
        IFileConfiguration FileConfiguration { get; }

        /// <summary>
        /// Status of the operation.
        /// </summary>
        StorageStatus Status { get; }

        /// <summary>
        /// Storage id, can be empty depending on the operation or if the operation failed.
        /// </summary>
        string StorageId { get; }
    }
}
