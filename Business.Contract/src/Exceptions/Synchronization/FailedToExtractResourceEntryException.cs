/*
 * Minor synchronization error with an optional inner exception;
 * SynchronizationSucceededWithErrorsException prints errors of this kind by type name and message
 * only.
 */
namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToExtractResourceEntryException : SynchronizationMinorErrorException
    {
        public FailedToExtractResourceEntryException(string message, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
