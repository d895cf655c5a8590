/*
 * Exception types for failed resource downloads; each constructor passes its message and inner
 * exception straight to the base.
 */
using System;
using TalreRen.RDrive.Synchronization.Contract;

namespace TalreRen.RDrive.Synchronization.Contract.Exceptions.Resource
{
    public class ResourceDownloadException : Exception
    {
        public ResourceDownloadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Derives from ResourceDownloadException, so a catch of the base type also catches page
    /// failures.
    /// </summary>
    public class ResourcePageDownloadException : ResourceDownloadException
    {
        public ResourcePageDownloadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
