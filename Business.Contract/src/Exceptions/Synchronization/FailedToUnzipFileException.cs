/*
 * Minor synchronization error; only the message is required, and the inner exception defaults to
 * null.
 */
namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToUnzipFileException : SynchronizationMinorErrorException
    {
        public FailedToUnzipFileException(string message, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
