/*
 * Minor synchronization error whose inner exception must be supplied, because its constructor
 * gives that argument no default.
 */
namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToInsertDatabaseEntityException : SynchronizationMinorErrorException
    {
        public FailedToInsertDatabaseEntityException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
