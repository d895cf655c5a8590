namespace TalreRen.RDrive.Synchronization.Contract.Storage
{
    /// <summary>
    /// Provides status information about the storage file/resource operation.
    /// </summary>
    internal enum StorageStatus
    {
        /// <summary>
        /// Unknown status. Can be used as a sentinel value.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The desired file/resource has been stored.
        /// </summary>
        Stored = 1,

        /// <summary>
        /// An error occurred during the operation.
        /// </summary>
        Error = 2,
    }
}
