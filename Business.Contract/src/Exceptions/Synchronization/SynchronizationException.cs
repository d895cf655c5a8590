/*
 * Root of the synchronization exceptions; message and inner exception are optional, so derived
 * types may pass neither.
 */
using System;

namespace Business.Contract.Exceptions.Synchronization
{
    public class SynchronizationException : System.Exception
    {
        public SynchronizationException(string message = null, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
