/*
 * SynchronizationMinorErrorException subtype taking a required message and inner exception, and
 * storing nothing else.
 */
namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToRemoveDatabaseEntityException : SynchronizationMinorErrorException
    {
        public FailedToRemoveDatabaseEntityException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
