/*
 * Base of the service exceptions here; its message and inner exception are optional and default to
 * null.
 */
namespace Business.Contract.Exceptions.Service
{
    public class ServiceException : System.Exception
    {
        public ServiceException(string message = null, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
