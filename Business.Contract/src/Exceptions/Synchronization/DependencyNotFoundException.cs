/*
 * SynchronizationMinorErrorException subtype for a dependency that could not be found; the inner
 * exception is optional.
 */
using System;

namespace Business.Contract.Exceptions.Synchronization
{
    public class DependencyNotFoundException : SynchronizationMinorErrorException
    {
        public DependencyNotFoundException(
            string message,
            Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
