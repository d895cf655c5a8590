using System;

namespace Business.Contract.Exceptions.Synchronization
{
    /// <summary>
    /// Exception that wraps any critical problems that are suppressed during the synchronization process.
    /// </summary>
    public class SynchronizationCriticalErrorException : SynchronizationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationCriticalErrorException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Exception that is being wrapped.</param>
        public SynchronizationCriticalErrorException(string message, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
