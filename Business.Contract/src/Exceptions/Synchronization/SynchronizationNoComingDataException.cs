using System;

namespace Business.Contract.Exceptions.Synchronization
{
    /// <summary>
    /// Exception that depicts that there is no comming data, but no other errors have been made.
    /// </summary>
    public class SynchronizationNoComingDataException : SynchronizationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationNoComingDataException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Exception that is being wrapped.</param>
        public SynchronizationNoComingDataException(string message, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
