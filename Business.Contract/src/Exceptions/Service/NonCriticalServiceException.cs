/*
 * ServiceException subtype, so handlers of ServiceException also receive it; both constructor
 * arguments default to null.
 */
namespace Business.Contract.Exceptions.Service
{
    public class NonCriticalServiceException : ServiceException
    {
        public NonCriticalServiceException(string message = null, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
