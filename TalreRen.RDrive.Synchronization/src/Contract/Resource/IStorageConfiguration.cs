using System.Collections.Generic;

namespace TalreRen.RDrive.Synchronization.Contract.Resource
{
    /// <summary>
    /// Provides the storage information needed to upload resources.
    /// </summary>
    internal interface IStorageConfiguration
    {
        /// <summary>
        /// Gets the storage provider.
        /// </summary>
        string Provider { get; }

        /// <summary>
        /// Gets the upload configurations.
        /// </summary>
        IEnumerable<object> UploadConfigurations { get; }
    }
}
