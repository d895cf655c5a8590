/*
 * Abstract root for the authentication exceptions; catching it also catches each of its
 * subclasses.
 */
namespace Business.Contract.Exceptions.Authentication
{
    public abstract class AuthenticationException : System.Exception
    {
        public AuthenticationException(string message, System.Exception e)
            : base(message, e)
        {
        }
    }
}
