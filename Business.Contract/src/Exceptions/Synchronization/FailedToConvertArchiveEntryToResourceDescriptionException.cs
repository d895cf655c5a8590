/*
 * SynchronizationMinorErrorException subtype that only forwards its message and optional inner
 * exception to the base and adds no state of its own.
 */
using System;

namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToConvertArchiveEntryToResourceDescriptionException : SynchronizationMinorErrorException
    {
        public FailedToConvertArchiveEntryToResourceDescriptionException(
            string message,
            Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
