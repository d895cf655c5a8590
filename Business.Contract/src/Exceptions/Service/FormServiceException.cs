/*
 * ServiceException subtype with an optional message and inner exception; a catch of
 * ServiceException also catches it.
 */
namespace Business.Contract.Exceptions.Service
{
    public class FormServiceException : ServiceException
    {
        public FormServiceException(string message = null, System.Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
