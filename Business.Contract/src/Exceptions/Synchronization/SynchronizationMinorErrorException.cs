namespace Business.Contract.Exceptions.Synchronization
{
    /// <summary>
    /// Exception that wraps any minor problems that are suppressed during the synchronization process.
    /// </summary>
    public class SynchronizationMinorErrorException : SynchronizationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationMinorErrorException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Exception that is being wrapped.</param>
        public SynchronizationMinorErrorException(string message = null, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
