/*
 * SynchronizationMinorErrorException subtype for a null dependency, passing the message and an
 * optional inner exception to the base.
 */
using System;

namespace Business.Contract.Exceptions.Synchronization
{
    public class DependencyNullException : SynchronizationMinorErrorException
    {
        public DependencyNullException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
