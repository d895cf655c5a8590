/*
 * SynchronizationMinorErrorException subtype for a duplicated resource; the nullable inner
 * exception defaults to null when omitted.
 */
using System;

namespace Business.Contract.Exceptions.Synchronization
{
    public class DuplicatedResourceException : SynchronizationMinorErrorException
    {
        public DuplicatedResourceException(
            string message,
            Exception? innerException
            = default) : base(message, innerException)
        {
        }
    }
}
