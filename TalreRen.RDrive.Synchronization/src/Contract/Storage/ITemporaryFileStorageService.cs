namespace TalreRen.RDrive.Synchronization.Contract.Storage
{
    /// <summary>
    /// Defines a recommanded path in which to store temporary file during the synchronization.
    /// </summary>
    internal interface ITemporaryFileStorageService
    {
        /// <summary>
        /// Gets a recommanded file path  in which to store temporary file during the synchronization.
        /// </summary>
        /// <param name='relativeFilePath'>The relative file path.</param>
        string GetTemporaryFilePath(string relativeFilePath);
    }
}
