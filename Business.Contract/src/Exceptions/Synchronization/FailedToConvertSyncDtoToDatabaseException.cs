/*
 * SynchronizationMinorErrorException subtype whose inner exception has no default, so every
 * construction passes one explicitly alongside the message.
 */
using System;

namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToConvertSyncDtoToDatabaseException : SynchronizationMinorErrorException
    {
        public FailedToConvertSyncDtoToDatabaseException(
            string message,
            Exception innerException) : base(message, innerException)
        {
        }
    }
}
