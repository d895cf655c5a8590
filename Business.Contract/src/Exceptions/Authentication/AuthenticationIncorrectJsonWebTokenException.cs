/*
 * Authentication exception subtype adding no state; message and inner exception are both required
 * and forwarded unchanged.
 */
namespace Business.Contract.Exceptions.Authentication
{
    public class AuthenticationIncorrectJsonWebTokenException : AuthenticationException
    {
        public AuthenticationIncorrectJsonWebTokenException(string message, System.Exception e)
            : base(message, e)
        {
        }
    }
}
