using System;
using System.IO;

namespace TalreRen.RDrive.Synchronization.Contract.Storage
{
    /// <summary>
    /// Provides the required information to send the associated resource.
    /// Implementation of this interface contains customised property to fit with the different cloud storage providers.
    /// </summary>
    internal interface IFileConfiguration
    {
        /// <summary>
        /// Gets the resource type of the file to store.
        /// </summary>
        ResourceType ResourceType { get; }

        /// <summary>
        /// Gets the resource id of the file to store.
        /// </summary>
        /// <remarks>
        /// Used to reference the resource.
        /// </remarks>
        string ResourceId { get; }

        /// <summary>
        /// The mime type of the file to store.
        /// </summary>
        string MimeType { get; }

        /// <summary>
        /// Gets the resource stream.
        /// </summary>
        Lazy<Stream> Stream { get; }

        /// <summary>
        /// Gets the expected resource size in bytes.
        /// </summary>
        long ResourceSize { get; }

        /// <summary>
        /// Gets a value indicating whether the current store should be overridden if exist.
        /// True if it should be overridden (default behavior).
        /// </summary>
        bool OverrideIfExist { get; }
    }
}
