/*
 * SynchronizationMinorErrorException subtype where a message is required and the wrapped exception
 * may be left out.
 */
namespace Business.Contract.Exceptions.Synchronization
{
    public class InvalidResourceEntryInArchiveException : SynchronizationMinorErrorException
    {
        public InvalidResourceEntryInArchiveException(string message, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
