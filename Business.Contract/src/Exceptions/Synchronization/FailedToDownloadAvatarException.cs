/*
 * SynchronizationMinorErrorException subtype that forwards a message and a required
 * inner-exception argument to its base constructor.
 */
using System;

namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToDownloadAvatarException : SynchronizationMinorErrorException
    {
        public FailedToDownloadAvatarException(
            string message,
            Exception innerException) : base(message, innerException)
        {
        }
    }
}
