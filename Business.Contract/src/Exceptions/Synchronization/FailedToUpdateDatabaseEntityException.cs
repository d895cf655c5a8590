/*
 * Minor synchronization error; its message and inner exception are both required and passed to the
 * base unchanged.
 */
namespace Business.Contract.Exceptions.Synchronization
{
    public class FailedToUpdateDatabaseEntityException : SynchronizationMinorErrorException
    {
        public FailedToUpdateDatabaseEntityException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
